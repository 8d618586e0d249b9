namespace bellalio
{
    using System.Collections.Generic;
    public class NewMediaResponse
    {
        public NewMediaResponse() { }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public string code { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string message { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="bellalio.NewMediaResponse"/> is available.
        /// </summary>
        /// <value><c>true</c> if available; otherwise, <c>false</c>.</value>
        public bool available { get; set; }

        public List<Formats> formats { get; set; }

        /// <summary>
        /// Gets or sets the type of the MIME.
        /// </summary>
        /// <value>The type of the MIME.</value>
        public string mime_type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="bellalio.NewMediaResponse"/> is reencoded.
        /// </summary>
        /// <value><c>true</c> if reencoded; otherwise, <c>false</c>.</value>
        public bool reencoded { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        /// <value>The tags.</value>
        public List<string> tags { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string title { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string url { get; set; }

        public class Formats
        {
            public Formats() { }

            public int file_size { get; set; }

            public string mime_type { get; set; }

            public string name { get; set; }

            public string short_code { get; set; }

            public string template_id { get; set; }

            public string url { get; set; }
        }
    }
}
