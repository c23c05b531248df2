/*
 * A category record whose Posts load only when first read.
 */
namespace Press.MVC.Data
{
	public class PostCategory
	{
		public int ID { get; set; }
		public string Name { get; set; }
		public LazyList<Post> Posts { get; set; }
		public int BlogId { get; set; }
	}
}
