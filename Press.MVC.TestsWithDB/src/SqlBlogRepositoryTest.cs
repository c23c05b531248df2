/*
 * Integration tests that run SqlBlogRepository against the database named by the "Press"
 * connection string, with two blogs already seeded. Setup builds a new repository over its own
 * LinqBlogDataContext for each test. Rows added by one test stay for the later ones, except those
 * the delete test removes, so assertions pick out a test's own rows by ID, or compare counts taken
 * before and after.
 */
namespace Press.MVC.TestsWithDB
{
    using System.Linq;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Press.MVC.Data;
    using LinqBlogDataContext = Press.MVC.Data.DataAccess.SqlServer.LinqBlogDataContext;
    using Press.MVC.Services;

    [TestClass]
    public class SqlBlogRepositoryTest
    {
        private IBlogRepository repository;
        /// <summary>
        /// The blog every test writes to; otherBlogId only checks that rows don't show up under the
        /// wrong blog.
        /// </summary>
        private int blogId;
        private int otherBlogId;

        [TestInitialize]
        public void Setup()
        {
            this.repository = new SqlBlogRepository(new LinqBlogDataContext());
            var blogService = new BlogService(this.repository);
            // GetBlog gives null for an unknown short name, so a missing seed blog fails here with
            // a NullReferenceException.
            this.blogId = blogService.GetBlog("stampblog").ID;
            this.otherBlogId = blogService.GetBlog("socialcapitalblog").ID;
        }

        /// <summary>
        /// Saves a post, then one comment whose body is the title plus " comment"; this needs
        /// SavePost to have written the new ID into post.ID first.
        /// </summary>
        private Post SavedPost(string title)
        {
            var post = new Post { Title = title, BlogId = this.blogId };
            this.repository.SavePost(post);
            this.repository.SavePostComment(new PostComment { PostID = post.ID, Body = title + " comment" });
            return post;
        }

        [TestMethod]
        public void SavePost_IsListedByBlog_WithItsComments_AndSavingAgainUpdatesIt()
        {
            var post = this.SavedPost("Saved");
            this.SavedPost("Another");

            // Each post's comments are read while the blog's posts are still being read.
            var commentCounts = this.repository.GetPostsByBlog(this.blogId).ToDictionary(p => p.ID, p => p.PostComments.Count);
            // Only the comment SavedPost added counts, so the other post's comment must not be
            // mixed in.
            Assert.AreEqual(1, commentCounts[post.ID]);
            Assert.AreEqual(0, this.repository.GetPostsByBlog(this.otherBlogId).Count(p => p.ID == post.ID));

            // Keeping the ID shows that saving a post that already has an ID updates its row and
            // inserts no new one.
            int id = post.ID;
            post.Title = "Changed";
            this.repository.SavePost(post);
            Assert.AreEqual(id, post.ID);
            Assert.AreEqual("Changed", this.repository.GetPosts().Single(p => p.ID == id).Title);
        }

        [TestMethod]
        public void SavePostCategory_IsListedByBlog_WithItsPosts()
        {
            var category = new PostCategory { Name = "Stamps", BlogId = this.blogId };
            this.repository.SavePostCategory(category);
            // PostCategoryID uses the ID that SavePostCategory wrote back into category.
            var post = new Post { Title = "In a category", BlogId = this.blogId, PostCategoryID = category.ID };
            this.repository.SavePost(post);

            var listed = this.repository.GetPostCategories(this.blogId).ToList().Single(c => c.ID == category.ID);
            Assert.AreEqual("Stamps", listed.Name);
            Assert.AreEqual(0, this.repository.GetPostCategories(this.otherBlogId).Count(c => c.ID == category.ID));
            // Single passes only because the category is new, so the post saved into it is its
            // only one.
            Assert.AreEqual(post.ID, listed.Posts.Single().ID);
            Assert.AreEqual(post.ID, this.repository.GetPostsByCategory(category.ID).Single().ID);
        }

        [TestMethod]
        public void SavePostComment_IsListedByPost()
        {
            var post = this.SavedPost("Commented");
            this.repository.SavePostComment(new PostComment { PostID = post.ID, Author = "Ann", Body = "Second", Email = "ann@example.org", Title = "Re", CreatedOn = new System.DateTime(2026, 1, 2) });
            var comments = this.repository.GetPostComments(post.ID).ToList();
            // Comments are expected in saving order: the one SavedPost added first, then the one
            // saved here.
            CollectionAssert.AreEqual(new[] { "Commented comment", "Second" }, comments.Select(c => c.Body).ToList());
            Assert.AreEqual("Ann", comments[1].Author);
            Assert.AreEqual("ann@example.org", comments[1].Email);
            Assert.AreEqual("Re", comments[1].Title);
            Assert.AreEqual(new System.DateTime(2026, 1, 2), comments[1].CreatedOn);
        }

        [TestMethod]
        public void DeletePost_RemovesThePostAndItsComments()
        {
            var post = this.SavedPost("Deleted");
            this.repository.DeletePost(post.ID);
            Assert.AreEqual(0, this.repository.GetPosts().Count(p => p.ID == post.ID));
            // SavedPost gave this post one comment, so the delete must take that comment with it.
            Assert.AreEqual(0, this.repository.GetPostComments(post.ID).Count());
        }

        [TestMethod]
        public void Branches_UnknownIdsAndTheParameterlessRepository()
        {
            // A post saved with an ID that matches no row is inserted and gets a new ID.
            var post = new Post { ID = 99999, Title = "Unknown ID", BlogId = this.blogId };
            this.repository.SavePost(post);
            Assert.AreNotEqual(99999, post.ID);
            Assert.AreEqual("Unknown ID", this.repository.GetPosts().Single(p => p.ID == post.ID).Title);

            // DeletePost with an unknown ID deletes nothing and throws nothing.
            int count = this.repository.GetPosts().Count();
            this.repository.DeletePost(99999);
            Assert.AreEqual(count, this.repository.GetPosts().Count());

            // A repository made with the parameterless constructor reads the same rows.
            Assert.AreEqual(count, new SqlBlogRepository().GetPosts().Count());
        }
    }
}
