/*
 * Maps database rows from a LINQ to SQL data context onto the domain types Blog, Post, PostComment
 * and PostCategory, and writes them back. Query methods build deferred IQueryable projections over
 * the shared context. Filtered variants add a Where clause to the unfiltered queries. Each post's
 * comments and each category's posts are nested queries wrapped in LazyList. Save methods open a
 * fresh context, load the row by ID or create one, copy the fields, insert if the key is still
 * zero, submit, and copy the resulting key back onto the caller's object.
 */
using System.Data.Linq;
using System.Linq;
using Press.MVC.Data.DataAccess.SqlServer;

namespace Press.MVC.Data
{
	public class SqlBlogRepository : IBlogRepository
	{
		/// <summary>
		/// Every query method reads this field. The save and delete methods open their own context
		/// instead.
		/// </summary>
		LinqBlogDataContext _db;
		/// <summary>
		/// Creates its own context; the other constructor lets a caller supply one, for example to
		/// share it across repositories.
		/// </summary>
		public SqlBlogRepository()
			: this(new LinqBlogDataContext())
		{
		}

		public SqlBlogRepository(LinqBlogDataContext dataContext)
		{
			this._db = dataContext;
		}

		public IQueryable<Blog> GetBlogs()
		{
			// Only a projection is returned; the database is not queried until the result is
			// enumerated.
			return from b in _db.Blogs
				   select new Blog { ID = b.BlogID, Name = b.Name, SubTitle = b.SubTitle, ShortName = b.ShortName };
		}

		public IQueryable<Post> GetPosts()
		{
            // Each post's comments come from the per-post GetPostComments(postId) query. Timestamp
            // and AllowComments are read through .Value, so the rows are expected to have those
            // columns set.
            return from p in _db.Posts
                       let comments = GetPostComments(p.PostID)
                       select new Post {
                           ID = p.PostID,
                           Title = p.Title,
                           Summary = p.Summary,
                           Timestamp = p.Timestamp.Value,
                           BlogId = p.BlogId,
                           Body = p.Body,
                           AllowComments = p.AllowComments.Value,
                           PostCategoryID = p.PostCategoryID,
                           PostComments = new LazyList<PostComment>(comments)
                       };
		}

		public IQueryable<PostComment> GetPostComments()
		{
            return from pc in _db.Comments
                                select new PostComment
                                {
                                    ID = pc.CommentID,
                                    PostID = pc.PostID,
                                    Author = pc.Author,
                                    Body = pc.Body,
                                    CreatedOn = pc.Timestamp.Value,
                                    Email = pc.Email,
                                    Title = pc.Title
                                };
		}

		public IQueryable<PostCategory> GetPostCategories()
		{
            // Each category carries its posts through GetPostsByCategory, which in turn carries
            // each post's comments, giving two levels of nested queries.
            return from pcat in _db.PostCategories
                let posts = this.GetPostsByCategory(pcat.PostCategoryID)
                    select new PostCategory {
                                                    ID = pcat.PostCategoryID,
                                                Name = pcat.Name,
                                                Posts = new LazyList<Post>(posts)
                                                ,
                                                BlogId = pcat.BlogID
                                                };
		}

		public IQueryable<PostComment> GetPostComments(int postId)
		{
            // Filters the unfiltered comment projection on its mapped PostID, so the mapping is
            // defined in one place.
            return GetPostComments().Where(pc => pc.PostID == postId);
		}

		public IQueryable<PostCategory> GetPostCategories(int blogId)
		{
			// Filters on the projected BlogId, which is copied from the row's BlogID column.
			return GetPostCategories().Where(pcat => pcat.BlogId == blogId);
		}

		public IQueryable<Post> GetPostsByCategory(int postCategoryId)
		{
            return GetPosts().Where(post => post.PostCategoryID == postCategoryId);
		}

		public IQueryable<Post> GetPostsByBlog(int blogId)
		{
            return GetPosts().Where(post => post.BlogId == blogId);
		}

		public void SavePost(Post post)
		{
            // This local context shadows the field, so the save runs on its own context and leaves
            // the query context alone.
            using (LinqBlogDataContext _db = new LinqBlogDataContext())
                {
                Press.MVC.Data.DataAccess.SqlServer.Post reoPost;
                    // A positive ID asks for an update. If no row matches, a new entity is used
                    // instead, so saving post 42 when row 42 is gone inserts a new row and changes
                    // post.ID to the new key.
                    if (post.ID > 0)
                        reoPost = _db.Posts.Where(p => p.PostID == post.ID).SingleOrDefault() ?? new Press.MVC.Data.DataAccess.SqlServer.Post();
                    else
                        reoPost = new Press.MVC.Data.DataAccess.SqlServer.Post();
                    reoPost.Title = post.Title;
                    reoPost.Summary = post.Summary;
                    reoPost.Body = post.Body;
                    reoPost.BlogId = post.BlogId;
                    reoPost.AllowComments = post.AllowComments;
                    reoPost.Timestamp = post.Timestamp;
                    reoPost.PostCategoryID = post.PostCategoryID;

                    // Only an entity that was just constructed still has key 0, so only it is
                    // queued for insert; a loaded row is saved as an update.
                    if (reoPost.PostID == 0)
                        _db.Posts.InsertOnSubmit(reoPost);

                    _db.SubmitChanges();

                    // Copies the key back after the submit, so a newly inserted post's caller sees
                    // the stored ID.
                    post.ID = reoPost.PostID;
                };
                
		}

		public void DeletePost(int postId)
		{
            using (LinqBlogDataContext _db = new LinqBlogDataContext())
            {
                // Both queries match on postId, so the post and all its comments are removed in a
                // single submit. A missing post just deletes nothing.
                var posts = _db.Posts.Where(p => p.PostID == postId);
                var commentsToDelete = _db.Comments.Where(pc => pc.PostID == postId);
                _db.Comments.DeleteAllOnSubmit(commentsToDelete);
                _db.Posts.DeleteAllOnSubmit(posts);

                _db.SubmitChanges();
            }
		}

		public void SavePostCategory(PostCategory postCategory)
		{
            using (LinqBlogDataContext _db = new LinqBlogDataContext())
                {
                Press.MVC.Data.DataAccess.SqlServer.PostCategory dataSource;
                    // Uses the same lookup-or-create rule as SavePost: an unknown positive ID
                    // becomes a fresh insert.
                    if (postCategory.ID > 0)
                        dataSource = _db.PostCategories.Where(pcc => pcc.PostCategoryID == postCategory.ID).SingleOrDefault() ?? new Press.MVC.Data.DataAccess.SqlServer.PostCategory();
                    else
                        dataSource = new Press.MVC.Data.DataAccess.SqlServer.PostCategory();
                    dataSource.Name = postCategory.Name;
                    dataSource.BlogID = postCategory.BlogId;
                    if (dataSource.PostCategoryID == 0)
                        _db.PostCategories.InsertOnSubmit(dataSource);
                    _db.SubmitChanges();
                    postCategory.ID = dataSource.PostCategoryID;
                };
		}

		public void SavePostComment(PostComment postComment)
		{
            using (LinqBlogDataContext _db = new LinqBlogDataContext())
                {
                    Press.MVC.Data.DataAccess.SqlServer.Comment dataSource;
                    // Uses the same lookup-or-create rule. PostID is copied from the caller, so a
                    // comment can be moved to another post when it is saved.
                    if (postComment.ID > 0)
                        dataSource = _db.Comments.Where(pc => pc.CommentID == postComment.ID).SingleOrDefault() ?? new Press.MVC.Data.DataAccess.SqlServer.Comment();
                    else
                        dataSource = new Press.MVC.Data.DataAccess.SqlServer.Comment();
                    dataSource.PostID = postComment.PostID;
                    dataSource.Author = postComment.Author;
                    dataSource.Body = postComment.Body;
                    dataSource.Timestamp = postComment.CreatedOn;
                    dataSource.Email = postComment.Email;
                    dataSource.Title = postComment.Title;
                    if (dataSource.CommentID == 0)
                        _db.Comments.InsertOnSubmit(dataSource);
                    _db.SubmitChanges();
                    // Writes the stored key back so the caller can refer to a newly added comment.
                    postComment.ID = dataSource.CommentID;
                };
		}
	}
}
