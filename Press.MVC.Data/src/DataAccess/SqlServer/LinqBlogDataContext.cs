/*
 * A LINQ to SQL context over four mapped tables, with the row classes they map to, which sit apart
 * from the Press.MVC.Data records of the same names. The connection comes from the static Connect
 * helper, which runs before the base constructor, so a missing "Press" entry or an unregistered
 * provider makes construction itself throw. Some columns, such as Timestamp and AllowComments, are
 * nullable here while the matching record properties are not.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Press.MVC.Data.DataAccess.SqlServer
{
	/// <summary>
	/// Opens the "Press" connection string of the config file through the provider that it names.
	/// </summary>
	public class LinqBlogDataContext : DataContext
	{
		public LinqBlogDataContext()
			: base(Connect(ConfigurationManager.ConnectionStrings["Press"]))
		{
		}

		static DbConnection Connect(ConnectionStringSettings settings)
		{
			// The factory gives an unopened connection; DataContext opens it itself when a query
			// or SubmitChanges needs it.
			DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
			connection.ConnectionString = settings.ConnectionString;
			return connection;
		}

		public Table<Blog> Blogs => GetTable<Blog>();
		public Table<Post> Posts => GetTable<Post>();
		public Table<Comment> Comments => GetTable<Comment>();
		public Table<PostCategory> PostCategories => GetTable<PostCategory>();
	}

	[Table(Name = "Blogs")]
	public class Blog
	{
		/// <summary>
		/// IsDbGenerated lets the database assign the key on insert; LINQ to SQL reads it back into
		/// this field after SubmitChanges.
		/// </summary>
		[Column(IsPrimaryKey = true, IsDbGenerated = true)] public int BlogID;
		[Column] public string Name;
		[Column] public string SubTitle;
		[Column] public string ShortName;
	}

	[Table(Name = "Posts")]
	public class Post
	{
		[Column(IsPrimaryKey = true, IsDbGenerated = true)] public int PostID;
		[Column] public string Title;
		[Column] public string Summary;
		[Column] public DateTime? Timestamp;
		/// <summary>
		/// Column names come from the field names, since no Name is given.
		/// </summary>
		[Column] public int BlogId;
		[Column] public string Body;
		[Column] public bool? AllowComments;
		[Column] public int? PostCategoryID;
	}

	[Table(Name = "Comments")]
	public class Comment
	{
		[Column(IsPrimaryKey = true, IsDbGenerated = true)] public int CommentID;
		[Column] public int PostID;
		[Column] public string Author;
		[Column] public string Body;
		[Column] public DateTime? Timestamp;
		[Column] public string Email;
		[Column] public string Title;
	}

	[Table(Name = "PostCategories")]
	public class PostCategory
	{
		[Column(IsPrimaryKey = true, IsDbGenerated = true)] public int PostCategoryID;
		[Column] public string Name;
		[Column] public int BlogID;
	}
}
