/*
 * An inspector attribute that carries a System.Type and a display label for the field it marks.
 */
using UnityEngine;

namespace MMT
{
	public class StreamingAssetsLinkAttribute : PropertyAttribute
	{
		public StreamingAssetsLinkAttribute(System.Type a_type, string a_label)
		{
			LinkType = a_type;
			Label = a_label;
		}

		public System.Type LinkType { get; private set; }

		public string Label { get; private set; }
	}
}
