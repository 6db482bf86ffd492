/*
 * Wraps an Entity Framework DbContext around a single entity type and offers two ways to read it.
 * The first builds LINQ queries over Set<Entity>() through the GetBaseSQL overloads. The second
 * hands YodaViewDTO filters to a shared SQL constructor and parses the reader rows into entities.
 * The DTO-based reads all lead to Retrieve. The id, field and condition-list variants first add
 * constraints to a DTO through AddConstraint. Writes go through the SaveChanges override, which
 * opens a connection session by calling a database function before saving; Insert relies on it by
 * saving at once.
 */
using DevExpress.XtraEditors;
using LinqKit;
using LinqKit.Core;
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Builds a model that holds the single generic Entity type, registered explicitly because no
    /// DbSet property declares it.
    /// </summary>
    [DbConfigurationType(typeof(YodaModelConfiguration))]
    public class YodaRepository<Entity> :  DbContext where Entity : YodaEntity, new()
    {
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.RegisterEntityType(typeof(Entity));
        }

        /// <summary>
        /// Uses the connection held by the DataBaseConnSingleton with contextOwnsConnection false,
        /// so disposing the context leaves that connection alone. A null initializer stops EF from
        /// creating or checking the schema for this context type.
        /// </summary>
        public YodaRepository(bool a_view = false) :
            base(SimpleSingleton<DataBaseConnSingleton>.GetInstance().GetConn().GetDBConnection(),false)
        {
            Database.SetInitializer<YodaRepository<Entity>>(null);
        }

        /// <summary>
        /// Opens the connection when it is closed so that the session call and the base save share
        /// one open connection. The finally block closes it only if it was closed on entry, keeping
        /// the caller's connection state.
        /// </summary>
        public override int SaveChanges()
        {
            var conn = Database.Connection;
            var wasOpen = (conn.State == System.Data.ConnectionState.Open);
            if (!wasOpen)
            {
                conn.Open();
            }
            try
            {
                EstabelecerSessaoRastro();

                return base.SaveChanges();
            }
            finally
            {
                if (!wasOpen)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Calls ns.iniciarsessao with the session's business group id, but only when one is set
        /// and is not Guid.Empty. Any exception is swallowed, so a failed session call never stops
        /// the save that follows.
        /// </summary>
        private void EstabelecerSessaoRastro()
        {
            try
            {
                var gpe = SimpleSingleton<SessionContextSingleton>.GetInstance().GetGrupoEmpresarial();
                if (gpe.HasValue && gpe.Value != Guid.Empty)
                {
                    var Exec = Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "SELECT ns.iniciarsessao(@p0, NULL::uuid, NULL::uuid)", gpe.Value);
                }
            }
            catch { }
        }

        /* Criando 3 variações para pesquisar todos os registros na tabela armazenada na memoria. */
        private IQueryable<Entity> GetBaseSQL()
        {
            try
            {
                return (Set<Entity>());
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Narrows with a LinqKit-expandable Where and orders only when a key is given; for
        /// example, with a_where null and a_orderBy null the whole set comes back unordered.
        /// RetriveOne(a_where) reaches this overload because only this one has an optional order
        /// key.
        /// </summary>
        private IQueryable<Entity> GetBaseSQL(Expression<Func<Entity, bool>> a_where = null, Expression<Func<Entity, string>> a_orderBy = null, bool a_desc = false)
        {
            IQueryable<Entity> b = (GetBaseSQL().AsQueryable());

            if (a_where != null)
            {
                b = (b.AsExpandable().Where(a_where));
            }

            if (a_orderBy != null)
            {
                if (a_desc)
                {
                    b = (b.OrderByDescending(a_orderBy));
                }
                else
                {
                    b = (b.OrderBy(a_orderBy));
                }
            }

            return b;
        }
        /// <summary>
        /// Same filtering and ordering as the string overload, for order keys of any type.
        /// </summary>
        private IQueryable<Entity> GetBaseSQL<TKey>(Expression<Func<Entity, bool>> a_where, Expression<Func<Entity, TKey>> a_orderBy, bool a_desc = false)
        {
            IQueryable<Entity> b = (GetBaseSQL().AsQueryable());

            if (a_where != null)
            {
                b = (b.AsExpandable().Where(a_where));
            }
            if (a_orderBy != null)
            {
                if (a_desc)
                {
                    b = (b.OrderByDescending(a_orderBy));
                }
                else
                {
                    b = (b.OrderBy(a_orderBy));
                }
            }

            return b;
        }

        /// <summary>
        /// Same logic for int order keys; as the more specific signature, it wins over the TKey
        /// version for int keys.
        /// </summary>
        private IQueryable<Entity> GetBaseSQL(Expression<Func<Entity, bool>> a_where, Expression<Func<Entity, int>> a_orderBy, bool a_desc = false)
        {
            IQueryable<Entity> b = (GetBaseSQL().AsQueryable());

            if (a_where != null)
            {
                b = (b.AsExpandable().Where(a_where));
            }
            if (a_orderBy != null)
            {
                if (a_desc)
                {
                    b = (b.OrderByDescending(a_orderBy));
                }
                else
                {
                    b = (b.OrderBy(a_orderBy));
                }
            }

            return b;
        }

        /*Consulta com Paginação*/
        public YodaConnResultSet<Entity> RetrivePage(YodaViewDTO<Entity> a_dto,int a_pageSize = 200)
        {
            YodaConnResultSet<Entity> result = new YodaConnResultSet<Entity>();

            var SQLConstructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            result.ResultSet = YodaExtensionEntity.ParserFromReader<Entity>(SQLConstructor.ExecSQL(
                SQLConstructor.GetSQLForBrowserPage<Entity>(a_dto,a_pageSize), null),a_dto);

            result.ResultSetCount = RetrivePageFullScanCount(a_dto);

            return result;
        }

        /// <summary>
        /// Falls back to the shared constructor when none is given. Init runs on the DTO unless
        /// InitDTO is false, before the SQL is built with 1 as the page-size argument.
        /// </summary>
        public List<Entity> Retrieve(YodaViewDTO<Entity> a_dto, IYodaSQLConstructor SQLConstructor=null,bool InitDTO=true)
        {
            if (SQLConstructor == null)
                SQLConstructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            if
                (InitDTO)
                a_dto.Init();

            return YodaExtensionEntity.ParserFromReader<Entity>(SQLConstructor.ExecSQL(
                SQLConstructor.GetSQLForBrowserPage<Entity>(a_dto, 1), null), a_dto);
        }

        /// <summary>
        /// Returns the first parsed row, or default(Entity) when nothing matches.
        /// </summary>
        public Entity RetrieveOne(YodaViewDTO<Entity> a_dto)
        {
            return Retrieve(a_dto, null, true).DefaultIfEmpty(default(Entity)).FirstOrDefault();
        }

        /// <summary>
        /// Creates the constraint list on first use, captures value in a closure, and refreshes the
        /// DTO after each addition. It changes the DTO it is given and also returns it, so calls
        /// can be chained.
        /// </summary>
        protected YodaViewDTO<Entity> AddConstraint(YodaViewDTO<Entity> dto, string field, object value)
        {
            if (dto.Constraints == null)
                dto.SetConstraint(new List<Tuple<string, YodaViewGetCurrentValue, bool>>());


            dto.Constraints.Add(new Tuple<string, YodaViewGetCurrentValue, bool>(field, new YodaViewGetCurrentValue(() => value), true));

            dto.RefreshConstraints();

            return dto;

        }

        /// <summary>
        /// Uses a fresh Entity only to learn the key property name.
        /// </summary>
        protected YodaViewDTO<Entity> SetIdConstraint(YodaViewDTO<Entity> dto, object id)
        {
            return AddConstraint(dto, YodaExtensionEntity.GetKeyName(new Entity()), id);
        }

        /// <summary>
        /// Reads the key value from the given entity and constrains on it.
        /// </summary>
        protected YodaViewDTO<Entity> SetIdConstraint(YodaViewDTO<Entity> dto, Entity entity)
        {
            return SetIdConstraint(dto, YodaExtensionEntity.GetPropertyValue(entity, YodaExtensionEntity.GetKeyName(entity)));
        }


        /// <summary>
        /// Copies the entity's parameters into the DTO only when the entity says it uses them.
        /// </summary>
        protected YodaViewDTO<Entity> SetParameters(YodaViewDTO<Entity> dto, Entity entity) 
        {
            if (entity.UseParameters())
                dto.SetParameter(entity.Parameters().ToList());

            return dto;
        }

        public virtual Entity RetrieveById(object id)
        {
            return RetrieveOne(SetIdConstraint(new YodaViewDTO<Entity>(), id));
        }

        public virtual Entity RetrieveById(Entity entity)
        {
            // Applies the key constraint and then the entity's parameters to one new DTO.
            return RetrieveOne(SetParameters(SetIdConstraint(new YodaViewDTO<Entity>(), entity), entity));
        }

        public Entity RetrieveOne(string field, object value)
        {
            return RetrieveOne(AddConstraint(new YodaViewDTO<Entity>(), field, value));
        }

        public Entity RetrieveOne(List<Tuple<string, object>> conditions) =>
            RetrieveWhere(conditions).DefaultIfEmpty(default(Entity)).FirstOrDefault();

        public List<Entity> RetrieveWhere(List<Tuple<string, object>> conditions)
        {
            // Folds every (field, value) pair into one DTO, so all conditions apply together. An
            // empty list leaves a DTO with no constraints.
            var filter = conditions.Aggregate(new YodaViewDTO<Entity>(), (YodaViewDTO<Entity> dto, Tuple<string, object> condition) => AddConstraint(dto, condition.Item1, condition.Item2));

            var list = Retrieve(filter);

            return list;
        }

        /// <summary>
        /// Reads the count from the second item of the first cell in the first row. An empty result
        /// gives 0, and a value that is not an integer makes int.Parse throw.
        /// </summary>
        public int RetrivePageFullScanCount(YodaViewDTO<Entity> a_dto) {

            var SQLConstructor = SimpleSingleton<YodaSqlConstructorSingleton>.GetInstance().GetConstructor();

            var items = SQLConstructor.ExecSQL(
                SQLConstructor.GetSQLForBrowserPageFulLScanCount<Entity>(a_dto), null);

            if (items.Count > 0)
            {
                return int.Parse(items[0][0].Item2.ToString());
            }
            else {
                return 0;
            }
        }

        /*Insere e atualiza na List<Entity>*/
        public virtual Entity Insert(Entity a_entity)
        {
            // Saving right after Add means every insert goes through the SaveChanges override and
            // its session call.
            DbSet<Entity> _dbset = (Set<Entity>());
            Entity _entity = _dbset.Add(a_entity);
            SaveChanges();
            return _entity;
        }

        /*Retorna um Registro com base no parametro pronto para ser exibido na tela.*/
        public virtual Entity RetriveOne(Expression<Func<Entity, bool>> a_where)
        {
            Entity _return;

            // SingleOrDefault returns null on no match but throws when more than one row matches.
            _return = (GetBaseSQL(a_where).ToList().SingleOrDefault());

            return _return;
        }

        /*Retorna uma lista de Registros com base no parametro pronto para ser exibido na tela.*/
        public virtual List<Entity> RetriveAll(Expression<Func<Entity, bool>> a_where = null, Expression<Func<Entity, string>> a_orderBy = null, bool a_desc = false)
        {
            return (GetBaseSQL(a_where, a_orderBy, a_desc).ToList());
        }

        /// <summary>
        /// Any other key type (DateTime, int ...); a null key picks the string overload above.
        /// </summary>
        public virtual List<Entity> RetriveAll<TKey>(Expression<Func<Entity, bool>> a_where, Expression<Func<Entity, TKey>> a_orderBy, bool a_desc = false)
        {
            return (GetBaseSQL(a_where, a_orderBy, a_desc).ToList());
        }
    }
}
