namespace dallelia.social
{
	/// <summary>
	/// The data other users may see, as DataLayerInterface hands it over.
	/// </summary>
	public class PublicUserData
	{
	}
}
