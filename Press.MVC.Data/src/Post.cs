/*
 * A post record; PostComments is a LazyList, so comments load only when first counted or
 * enumerated.
 */
using System;

namespace Press.MVC.Data
{
	public class Post
	{
		public int ID { get; set; }
		public string Title { get; set; }
		public string Summary { get; set; }
		public DateTime Timestamp { get; set; }
		public int BlogId { get; set; }
		public string Body { get; set; }
		public bool AllowComments { get; set; }
		public int? PostCategoryID { get; set; }
		public LazyList<PostComment> PostComments { get; set; }
	}
}
