/*
 * Binder used by EWGameServerHelper; SendRequest waits for a Unity WWW download and hands the
 * response text to a callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AssemblyCSharp
{
	public class EWServerBinder : IServerBinder
	{	
		public IEnumerator  UpdateDataInDatabase (System.Collections.Hashtable infoHashTable, string version, System.Action<bool, bool, System.Nullable<System.DateTime>> callback)
		{	
		    return null;			
		}

		public IEnumerator  GetDataFromDatabase (Hashtable infoHashTable, Action<bool, Hashtable, string> callback)
		{			
            return null;
		}

		public IEnumerator GetAllTableData(Hashtable infoHashTable, Action<bool, Hashtable> callback)
		{
		    return null;
		}

        public IEnumerator SendRequest(WWW www, Action<string> callBack = null)
        {
            yield return www;

            callBack.SafeInvoke(www.text);
        }

        public IEnumerator GetAllTableData(Hashtable infoHashTable, Action<bool, Hashtable> callback, int skipRecords = 0)
        {
            yield return null;
        }
    }
}
