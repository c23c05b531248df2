/*
 * Finds a blog by short name; SingleOrDefault gives null when none matches and throws when several
 * do.
 */
using System.Linq;
using Press.MVC.Data;

namespace Press.MVC.Services
{
	public class BlogService
	{
		IBlogRepository _repository;
		public BlogService(IBlogRepository repository)
		{
			this._repository = repository;
		}

		public Blog GetBlog(string shortName)
		{
			return _repository.GetBlogs().Where(b => b.ShortName == shortName).SingleOrDefault();
		}
	}
}
