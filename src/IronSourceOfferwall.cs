/// <summary>
/// Both methods return at once, so calling them has no effect.
/// </summary>
public class IronSourceOfferwall
{
	public void Init(string appId, string userId)
	{
	}

	public void ShowOfferwall()
	{
	}
}
