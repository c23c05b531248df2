/*
 * A comment record tied to its post only through PostID, with no Post reference.
 */
using System;

namespace Press.MVC.Data
{
	public class PostComment
	{
		public int ID { get; set; }
		public int PostID { get; set; }
		public string Author { get; set; }
		public string Body { get; set; }
		public DateTime CreatedOn { get; set; }
		public string Email { get; set; }
		public string Title { get; set; }
	}
}
