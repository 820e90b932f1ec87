namespace dallelia.social
{
	/// <summary>
	/// Base of the data layer's listeners; each layer's listener (SpotDLIListener) adds its callbacks.
	/// </summary>
	public class DLIListener
	{
	}
}
