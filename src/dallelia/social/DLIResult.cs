namespace dallelia.social
{
	/// <summary>
	/// The outcome handed to a listener with its data: a code and a text saying what happened.
	/// </summary>
	public class DLIResult
	{
		public enum resultCode
		{
			Sucess,
			generalFailure
		}

		public resultCode code;
		public string description;

		public DLIResult(resultCode code, string description)
		{
			this.code = code;
			this.description = description;
		}
	}
}
