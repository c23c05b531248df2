// Stand-in for SQL Server, which can't be had here: an ADO.NET provider that hands every command on
// to SQLite through Mono.Data.Sqlite, rewriting only the identity read that follows an INSERT.
using System.Data;
using System.Data.Common;

namespace SqlServerStandIn
{
	public class StandInFactory : DbProviderFactory
	{
		public static readonly StandInFactory Instance = new StandInFactory();

		public override DbConnection CreateConnection() => new StandInConnection();
	}

	public class StandInConnection : DbConnection
	{
		/// <summary>
		/// Every connection opens SQLite, whatever the connection string says, unlike
		/// SqlConnection, which connects to SQL Server.
		/// </summary>
		internal readonly DbConnection Inner = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection();

		public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
		public override string Database => Inner.Database;
		public override string DataSource => Inner.DataSource;
		public override string ServerVersion => Inner.ServerVersion;
		public override ConnectionState State => Inner.State;
		public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
		public override void Close() => Inner.Close();
		public override void Open() => Inner.Open();

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
			new StandInTransaction(this, Inner.BeginTransaction(isolationLevel));

		protected override DbCommand CreateDbCommand() => new StandInCommand(this, Inner.CreateCommand());
	}

	public class StandInTransaction : DbTransaction
	{
		readonly DbConnection connection;
		internal readonly DbTransaction Inner;

		public StandInTransaction(DbConnection connection, DbTransaction inner)
		{
			this.connection = connection;
			this.Inner = inner;
		}

		protected override DbConnection DbConnection => connection;
		public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
		public override void Commit() => Inner.Commit();
		public override void Rollback() => Inner.Rollback();
	}

	public class StandInCommand : DbCommand
	{
		readonly DbConnection connection;
		readonly DbCommand inner;
		DbTransaction transaction;

		public StandInCommand(DbConnection connection, DbCommand inner)
		{
			this.connection = connection;
			this.inner = inner;
		}

		// SQL Server reads a new row's key with SCOPE_IDENTITY(), in a second statement with no ';'.
		public override string CommandText
		{
			get => inner.CommandText;
			// Only the identity read is rewritten; any other SQL Server syntax in the text reaches
			// SQLite unchanged and may fail there, where SQL Server would run it.
			set => inner.CommandText = value.Replace("SELECT CONVERT(Int,SCOPE_IDENTITY())", ";SELECT last_insert_rowid()");
		}

		public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
		public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		/// <summary>
		/// Setting Connection throws here, unlike SqlCommand, where a command can be given another
		/// connection.
		/// </summary>
		protected override DbConnection DbConnection { get => connection; set => throw new System.NotSupportedException(); }
		protected override DbParameterCollection DbParameterCollection => inner.Parameters;

		protected override DbTransaction DbTransaction
		{
			get => transaction;
			set => inner.Transaction = (transaction = value) == null ? null : ((StandInTransaction)value).Inner;
		}

		public override void Cancel() => inner.Cancel();
		protected override DbParameter CreateDbParameter() => inner.CreateParameter();
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => inner.ExecuteReader(behavior);
		public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
		public override object ExecuteScalar() => inner.ExecuteScalar();
		public override void Prepare() => inner.Prepare();
	}
}
