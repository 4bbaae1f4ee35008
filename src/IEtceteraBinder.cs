/*
 * Native platform services: mail and SMS composers, an app-store review page and a one-button
 * alert. Init and DeInit open and close their use, and read-only flags report whether email and
 * SMS are available.
 */
using UnityEngine;

	public interface IEtceteraBinder
	{
		void Init();
		void DeInit();

		bool IsEmailAvaliable
		{
			get;
		}

		bool IsSMSAvaliable
		{
			get;
		}

		void ShowMailComposer(string toAddress,
			             	    string subject,
			             	    string body,
			             	    bool isHTML);

		/// <summary>
		/// The attachment is given by its file path and MIME type, and attachmentFilename is the
		/// name it carries in the message.
		/// </summary>
		void ShowMailComposerWithAttachment(string filePathToAttachment,
			                                string attachmentMimeType,
                                            string attachmentFilename,
                                            string toAddress,
                                            string subject,
                                            string body,
                                            bool isHTML);

		void ShowMailComposerWithScreenshot(string toAddress, 
			                                string subject,
                                            string body, 
                                            bool isHTML);

		void ShowSMSComposer(string body);

		void OpenAppStoreReviewPage(string appID);

		void ShowAlertOneButton(string title, string text, string button);
	}
