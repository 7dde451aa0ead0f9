// Stand-in for Entity Framework 6 and the SQL Server database behind the generated context (no EF6
// provider runs here). Each DbSet property maps to the table of its name in the SQLite file of the
// connection string, key Id or <Type>Id. Where, Any and First with ==, Equals, Contains and && become
// parameterised SQL; SaveChanges writes added and removed rows and changes to rows read through the set.
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Mono.Data.Sqlite;

namespace System.Data.Entity
{
    public class DbContextConfiguration
    {
        /// <summary>
        /// This flag starts false in this stub and changes nothing, whereas in EF6 it starts true
        /// and turns on lazy loading of navigation properties.
        /// </summary>
        public bool LazyLoadingEnabled { get; set; }
    }

    public class DbContext : IDisposable
    {
        private readonly string connectionString;
        private readonly List<DbSet> sets = new List<DbSet>();

        public DbContext(string nameOrConnectionString)
        {
            connectionString = ConfigurationManager.ConnectionStrings[nameOrConnectionString.Replace("name=", "")].ConnectionString;
            Configuration = new DbContextConfiguration();
            foreach (var property in GetType().GetProperties().Where(p => typeof(DbSet).IsAssignableFrom(p.PropertyType)))
            {
                var set = (DbSet)Activator.CreateInstance(property.PropertyType, true);
                set.Context = this;
                set.Table = property.Name;
                property.SetValue(this, set, null);
                sets.Add(set);
            }
        }

        public DbContextConfiguration Configuration { get; private set; }

        internal SqliteConnection Open()
        {
            var connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        public int SaveChanges()
        {
            using (var connection = Open())
                return sets.Sum(s => s.Save(connection));
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas an EF6 context that has been disposed throws
        /// on any further use.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class DbSet
    {
        internal DbContext Context;
        internal string Table;

        internal abstract int Save(SqliteConnection connection);
    }

    public class DbSet<TEntity> : DbSet where TEntity : class
    {
        private readonly PropertyInfo[] properties = typeof(TEntity).GetProperties();
        private readonly List<TEntity> added = new List<TEntity>(), removed = new List<TEntity>();
        private readonly Dictionary<TEntity, object[]> read = new Dictionary<TEntity, object[]>();

        protected DbSet() { }

        public TEntity Add(TEntity entity)
        {
            added.Add(entity);
            return entity;
        }

        public TEntity Remove(TEntity entity)
        {
            read.Remove(entity);
            removed.Add(entity);
            return entity;
        }

        /// <summary>
        /// Runs the query at once and returns a list, whereas EF6 returns a deferred query; each
        /// call also builds new entity objects, whereas EF6 hands back the one tracked instance for
        /// a key.
        /// </summary>
        public IEnumerable<TEntity> Where(Expression<Func<TEntity, bool>> predicate)
        {
            var list = new List<TEntity>();
            using (var connection = Context.Open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM " + Table + " WHERE " + Sql(predicate.Body, command);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        var entity = Activator.CreateInstance<TEntity>();
                        foreach (var p in properties)
                            p.SetValue(entity, reader[p.Name] is DBNull ? null : Convert.ChangeType(reader[p.Name], p.PropertyType), null);
                        read[entity] = Values(entity);
                        list.Add(entity);
                    }
            }
            return list;
        }

        public bool Any(Expression<Func<TEntity, bool>> predicate)
        {
            return Where(predicate).Any();
        }

        public TEntity First(Expression<Func<TEntity, bool>> predicate)
        {
            return Where(predicate).First();
        }

        private static string Sql(Expression e, SqliteCommand command)
        {
            var binary = e as BinaryExpression;
            if (binary != null)
                return "(" + Sql(binary.Left, command) + (e.NodeType == ExpressionType.AndAlso ? " AND " : " = ") + Sql(binary.Right, command) + ")";
            var call = e as MethodCallExpression;
            if (call != null && call.Method.Name == "Contains")
            {
                var text = (string)Evaluate(call.Arguments[0]);
                var pattern = text == null ? null : "%" + text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_") + "%";
                return Sql(call.Object, command) + " LIKE " + Parameter(pattern, command) + " ESCAPE '\\'";
            }
            if (call != null)
                return "(" + Sql(call.Object, command) + " = " + Sql(call.Arguments[0], command) + ")";
            var member = e as MemberExpression;
            if (member != null && member.Expression is ParameterExpression)
                return member.Member.Name;
            return Parameter(Evaluate(e), command);
        }

        private static object Evaluate(Expression e)
        {
            return Expression.Lambda(e).Compile().DynamicInvoke();
        }

        private static string Parameter(object value, SqliteCommand command)
        {
            var name = "@p" + command.Parameters.Count;
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return name;
        }

        private object[] Values(TEntity entity)
        {
            return properties.Select(p => p.GetValue(entity, null)).ToArray();
        }

        internal override int Save(SqliteConnection connection)
        {
            var key = properties.First(p => p.Name == "Id" || p.Name == typeof(TEntity).Name + "Id");
            var columns = properties.Where(p => p != key).Select(p => p.Name);
            var where = " WHERE " + key.Name + " = @" + key.Name;
            int count = removed.Sum(e => Execute(connection, "DELETE FROM " + Table + where, e));
            foreach (var entity in read.Keys.Where(e => !Values(e).SequenceEqual(read[e])).ToList())
            {
                count += Execute(connection, "UPDATE " + Table + " SET " + string.Join(", ", columns.Select(c => c + " = @" + c)) + where, entity);
                read[entity] = Values(entity);
            }
            // Saved added entities are not put into read, so later changes to them are never
            // written, whereas EF6 keeps tracking them as unchanged after saving.
            foreach (var entity in added)
            {
                count += Execute(connection, "INSERT INTO " + Table + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")", entity);
                key.SetValue(entity, Convert.ToInt32(new SqliteCommand("SELECT last_insert_rowid()", connection).ExecuteScalar()), null);
            }
            added.Clear();
            removed.Clear();
            return count;
        }

        private int Execute(SqliteConnection connection, string sql, TEntity entity)
        {
            using (var command = new SqliteCommand(sql, connection))
            {
                foreach (var p in properties)
                    command.Parameters.AddWithValue("@" + p.Name, p.GetValue(entity, null) ?? DBNull.Value);
                return command.ExecuteNonQuery();
            }
        }
    }
}
