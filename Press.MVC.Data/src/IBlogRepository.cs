/*
 * The repository contract that SqlBlogRepository implements; reads return IQueryable, so callers
 * can filter further before the query runs.
 */
using System.Linq;

namespace Press.MVC.Data
{
	public interface IBlogRepository
	{
		IQueryable<Blog> GetBlogs();
		IQueryable<Post> GetPosts();
		IQueryable<PostComment> GetPostComments();
		IQueryable<PostCategory> GetPostCategories();
		IQueryable<PostComment> GetPostComments(int postId);
		IQueryable<PostCategory> GetPostCategories(int blogId);
		IQueryable<Post> GetPostsByCategory(int postCategoryId);
		IQueryable<Post> GetPostsByBlog(int blogId);
		/// <summary>
		/// The tests expect this to insert a post with no matching ID and set post.ID, and
		/// otherwise to update.
		/// </summary>
		void SavePost(Post post);
		void DeletePost(int postId);
		void SavePostCategory(PostCategory postCategory);
		void SavePostComment(PostComment postComment);
	}
}
