/*
 * Describes one movement returned by v1/movements: its titles, description, target areas, required
 * equipment and type, plus image and video URLs for male, female and celebrity variants. Every
 * image kind is a list of sets. For video, male and female are single objects and only celebrity
 * is a list. A key missing from the reply leaves its property null.
 */
namespace bellalio {
  using System;
  using System.Collections.Generic;

  public class ListBasedWorkoutMovementResponse {
    /// <summary>
    /// One male image set; each property holds the address of one rendition, named for its use,
    /// such as header, avatar or thumbnail.
    /// </summary>
    public class MaleImage {
      public String header { get; set; }
      public String avatar { get; set; }
      public String original { get; set; }
      public String website { get; set; }
      public String vertical { get; set; }
      public String thumbnail { get; set; }
    }

    public class FemaleImage {
      public String website { get; set; }
      public String vertical { get; set; }
      public String header { get; set; }
      public String avatar { get; set; }
      public String original { get; set; }
      public String thumbnail { get; set; }
    }

    /// <summary>
    /// Has the same renditions as the gendered image sets, plus a name field.
    /// </summary>
    public class CelebrityImage {
      public String name { get; set; }
      public String header { get; set; }
      public String avatar { get; set; }
      public String original { get; set; }
      public String website { get; set; }
      public String vertical { get; set; }
      public String thumbnail { get; set; }
    }

    /// <summary>
    /// Groups image sets by kind. Each key maps to a list, so a movement can carry several sets of
    /// each kind.
    /// </summary>
    public class ImageUrls {
      public List<MaleImage> male { get; set; }
      public List<FemaleImage> female { get; set; }
      public List<CelebrityImage> celebrity { get; set; }
    }

    /// <summary>
    /// One male video, with one property per platform and quality rendition plus the original file.
    /// </summary>
    public class MaleVideo {
      public String ipad_high { get; set; }
      public String ipad_low { get; set; }
      public String android_low { get; set; }
      public String ipad { get; set; }
      public String android_high { get; set; }
      public String android { get; set; }
      public String original { get; set; }
    }

    public class FemaleVideo {
      public String android_high { get; set; }
      public String ipad_low { get; set; }
      public String android { get; set; }
      public String android_low { get; set; }
      public String ipad { get; set; }
      public String ipad_high { get; set; }
      public String original { get; set; }
    }

    /// <summary>
    /// Has the same renditions as the gendered videos, plus a name; VideoUrls holds these as a
    /// list.
    /// </summary>
    public class CelebrityVideo {
      public String name { get; set; }
      public String android_high { get; set; }
      public String ipad_low { get; set; }
      public String android { get; set; }
      public String android_low { get; set; }
      public String ipad { get; set; }
      public String ipad_high { get; set; }
      public String original { get; set; }
    }

    /// <summary>
    /// male and female are single videos, so a movement has at most one of each, while celebrity
    /// may hold several.
    /// </summary>
    public class VideoUrls {
      public MaleVideo male { get; set; }
      public FemaleVideo female { get; set; }
      public List<CelebrityVideo> celebrity { get; set; }
    }

    public String id { get; set; }
    public String title { get; set; }
    public String short_title { get; set; }
    public String description { get; set; }
    public ImageUrls image_urls { get; set; }
    public VideoUrls video_urls { get; set; }
    public List<String> target_areas { get; set; }
    public List<String> required_equipment { get; set; }
    public String type { get; set; }
  }
}
