namespace Data.Storage.GameInfo
{
	/// <summary>
	/// One message-center entry: who sent what (type "normal", "request", "key_request", "coin",
	/// ...), and for a key request the zone it is for (parameter).
	/// </summary>
	public class MessageCenterData
	{
		public string senderUID;
		public string type;
		public string senderFirstName;
		public string senderProfileImage;
		public string parameter;

		public MessageCenterData(string _senderUID, string _receiverUID, string _type, string _senderName,
		                         string _senderFirstName, string _senderProfileImage, string _parameter)
		{
			senderUID = _senderUID;
			type = _type;
			senderFirstName = _senderFirstName;
			senderProfileImage = _senderProfileImage;
			parameter = _parameter;
		}
	}
}
