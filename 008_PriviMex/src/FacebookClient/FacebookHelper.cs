/*
 * Enumerations for Facebook integration: permission types, HTTP methods, action outcomes,
 * app-invite destinations and pending action kinds.
 */
namespace PriviMex.FacebookClient
{
	public enum FacebookPermissionType
	{
		Read,
		Publish
	}

	public enum FacebookHttpMethod
	{
		Get,
		Post,
		Delete
	}

	public enum FacebookActionStatus
	{
		Canceled,
		Unauthorized,
		Completed,
		Error
	}

	public enum FacebookAppInviteDestination
	{
		Facebook,
		Messenger
	}

	public enum FacebookPendingActionType
	{
		None,
		UserData,
		PhotoPost
	}
}
