/*
 * Describes a stored file of a client, with a size label derived from FileSize.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class MyFileDto : IdentifiableDto
    {
		public string ClientId { get; set; }
		public string FileName { get; set; }
		public string FileExt { get; set; }
		public DateTime CreatedAt { get; set; }
		public int FileSize { get; set; }

        /// <summary>
        /// Integer division by 1000 truncates: FileSize 1999 gives "1 Kb", and anything under 1000
        /// gives "0 Kb".
        /// </summary>
        [JsonIgnore ]
        public string SizeKb { get { return (FileSize / 1000) + " Kb"; } }
    }
}
