using System;
using Press.MVC.Data;
using LinqBlogDataContext = Press.MVC.Data.DataAccess.SqlServer.LinqBlogDataContext;
using Press.MVC.Services;

namespace Press.MVC.Example
{
	/// <summary>
	/// Saves a post with a comment into the blog with the given short name, then lists that blog's posts.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			IBlogRepository repository = new SqlBlogRepository(new LinqBlogDataContext());
			Blog blog = new BlogService(repository).GetBlog(args[0]);

			var post = new Post { Title = args[1], BlogId = blog.ID, Timestamp = DateTime.Now, AllowComments = true };
			repository.SavePost(post);
			repository.SavePostComment(new PostComment { PostID = post.ID, Author = "example", Body = "A first comment", CreatedOn = DateTime.Now });

			foreach (var listed in repository.GetPostsByBlog(blog.ID))
				Console.WriteLine("{0} ({1} comments)", listed.Title, listed.PostComments.Count);
		}
	}
}
