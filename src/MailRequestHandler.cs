/// <summary>
/// Sends mail calls through the ActionRequest singleton. GetUserMails fetches with a callback, via
/// requestData when frontLoading is true and requestSideData otherwise. DeleteUserMails queues the
/// delete of one mail by collID through addAction, with no callback.
/// </summary>
public class MailRequestHandler
{
	private class GetMailRequestData : ActionRequest.ActData
	{
	}

	private class DeleteRequestData : ActionRequest.ActData
	{
		public string collID;
	}

	public static void GetUserMails (ActionRequest.RequestCallback callback, bool frontLoading)
	{
		GetMailRequestData requestData = new GetMailRequestData();
		
		if (frontLoading)
			ActionRequest.GetInstance().requestData("mail.getusermails", requestData, callback);
		else
			ActionRequest.GetInstance().requestSideData("mail.getusermails", requestData, callback);
	}
	
	public static void DeleteUserMails (string collID)
	{
		DeleteRequestData requestData = new DeleteRequestData();
		requestData.collID = collID;
		
		ActionRequest.GetInstance().addAction("mail.deletespecificmail", requestData);
	}
}
