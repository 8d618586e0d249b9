/*
 * Holds one tip from the recommendation endpoints: its id, title, body text and link.
 */
namespace bellalio {
  public class TipRecommendationResponse {
    public string id {get; set;}
    public string title {get; set;}
    public string body {get; set;}
    public string link {get; set;}
  }
}
