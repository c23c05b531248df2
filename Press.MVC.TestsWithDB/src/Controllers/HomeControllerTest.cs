/*
 * MSTest class with About and Index tests; neither body calls or asserts anything.
 */
namespace Press.MVC.TestsWithDB.Controllers
{
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    [TestClass]
    public class HomeControllerTest
    {
        [TestMethod]
        public void About()
        {
        }

        [TestMethod]
        public void Index()
        {
        }
    }
}
