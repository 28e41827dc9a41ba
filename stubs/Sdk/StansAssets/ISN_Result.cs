// Stand-in for Stan's Assets ISN_Result: the success/failure answer handed to Game Center and social callbacks.

public class ISN_Result
{
	public bool IsSucceeded;

	public string Error;

	public ISN_Result(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}

	public ISN_Result(bool isSucceeded, string error)
	{
		IsSucceeded = isSucceeded;
		Error = error;
	}

	public bool IsFailed
	{
		get
		{
			return !IsSucceeded;
		}
	}
}
