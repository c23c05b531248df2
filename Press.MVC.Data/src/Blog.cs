/*
 * A plain blog record, found by BlogService through its ShortName.
 */
namespace Press.MVC.Data
{
	public class Blog
	{
		public int ID { get; set; }
		public string Name { get; set; }
		public string SubTitle { get; set; }
		public string ShortName { get; set; }
	}
}
