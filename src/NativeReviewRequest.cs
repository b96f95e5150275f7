/// <summary>
/// Offers a static RequestReview call whose body is empty, so it does nothing.
/// </summary>
public class NativeReviewRequest
{
	public static void RequestReview() { }
}
