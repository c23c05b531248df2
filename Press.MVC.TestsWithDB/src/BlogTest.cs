/*
 * Tests blog retrieval from the data context's store, so the expected counts and names depend on
 * what that store holds. Setup runs before each test and gives it a fresh BlogService over a new
 * SqlBlogRepository. The first test builds its own repository instead and checks the stored blogs
 * directly.
 */
namespace Press.MVC.TestsWithDB
{
    using System.Linq;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using Press.MVC.Data;
    using Press.MVC.Data.DataAccess.SqlServer;
    using Press.MVC.Services;

    [TestClass]
    public class BlogTest
    {
        private BlogService blogService;

        [TestInitialize]
        public void Setup()
        {
            IBlogRepository repository = new SqlBlogRepository(new LinqBlogDataContext());
            this.blogService = new BlogService(repository);
        }

        [TestMethod]
        public void SqlBlogRepository_ShouldReturn_Blogs_AsQueryable_WithACountof2()
        {
            var repository = new SqlBlogRepository(new LinqBlogDataContext());
            var blogs = repository.GetBlogs();
            Assert.IsNotNull(blogs);
            // Materializing once makes the count and the indexed checks read the same result set,
            // in the order GetBlogs returns.
            var blogsList = blogs.ToList();
            Assert.AreEqual(2, blogsList.Count);
            Assert.AreEqual(blogsList[0].Name,"Stamp Blog");
            Assert.IsNotNull(blogsList[0].Name);
            Assert.AreEqual(blogsList[0].SubTitle,"A Stamp Blog");
            Assert.IsNotNull(blogsList[0].SubTitle);
            Assert.AreEqual(blogsList[1].Name, "Social Capital Blog");
            Assert.IsNotNull(blogsList[1].Name);
            Assert.AreEqual(blogsList[1].SubTitle, "A Social Capital Blog");
            Assert.IsNotNull(blogsList[1].SubTitle);
        }

        [TestMethod]
        public void BlogService_Returns_SingleBlogByShortName()
        {
            // Lookup is by short name rather than display name.
            var blog = this.blogService.GetBlog("stampblog");
            Assert.IsNotNull(blog);
        }

        [TestMethod]
        public void BlogService_Returns_NoSingleBlogByShortName()
        {
            // An unmatched short name is expected to give null, not an exception.
            var blog = this.blogService.GetBlog("stampblogasdfsadf");
            Assert.IsNull(blog);
        }
    }
}
