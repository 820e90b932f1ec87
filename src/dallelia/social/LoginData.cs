namespace dallelia.social
{
	/// <summary>
	/// A sign-in of DataLayerInterface, by one of its LoginTypes.
	/// </summary>
	public class LoginData
	{
		public enum LoginTypes
		{
		}
	}
}
