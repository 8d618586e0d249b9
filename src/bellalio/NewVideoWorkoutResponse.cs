/*
 * Holds a video's title and its list of formats, each with a name, template id, file size, url and
 * short code.
 */
using System.Collections.Generic;

namespace bellalio
{
	public class NewVideoWorkoutResponse : BaseResponse
	{
		public NewVideoWorkoutResponse() {
		}

		public class Formats {
			public Formats() {
				
			}
			public string name { get; set;}
			public string template_id{ get; set;} 
			public double file_size{ get; set;}
			public string url{ get; set;} 
			public string short_code{ get; set;} 
		}

		public string title { get; set;} 
		public List<Formats> formats { get; set;} 
	}

}
