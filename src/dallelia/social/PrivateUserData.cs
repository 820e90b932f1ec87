namespace dallelia.social
{
	/// <summary>
	/// The user's own data as DataLayerInterface hands it over.
	/// </summary>
	public class PrivateUserData
	{
	}
}
