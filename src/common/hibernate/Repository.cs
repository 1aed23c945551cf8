/*
 * Generic NHibernate data access for entity type T keyed by K, in two modes. Without the common
 * flag each call opens its own session, and save and remove wrap their change in a transaction
 * that commits, or rolls back and rethrows. With common set, calls work on the shared
 * SessionService.Session and commit nothing; the caller ends that work through SessionService.
 */
using NHibernate;
using System.Collections.Generic;
using System;

namespace torsaTo.common.hibernate
{
	public class Repository <T, K>
	{
		public SessionService SessionService { get; set; }
		
		public Repository() {
			// Resolved from Container, so "SessionService" must be registered before any
			// repository is constructed.
			this.SessionService = Container.GetService<SessionService>("SessionService");
		}
		
		public T save(T entity)
		{
		    using (ISession session = SessionService.SessionFactory.OpenSession())
		    {
                ITransaction transaction = session.BeginTransaction();
                try
                {
                    session.SaveOrUpdate(entity);
                    transaction.Commit();
                    return entity;
                }
                catch (System.Exception e)
                {
                    transaction.Rollback();
                    throw e;
                }
            }
		}
		
		public void remove(T entity) {
		    using (ISession session = SessionService.SessionFactory.OpenSession())
		    {
                ITransaction transaction = session.BeginTransaction();
                try
                {
                    session.Delete(entity);
                    transaction.Commit();
                }
                catch (System.Exception e)
                {
                    transaction.Rollback();
                    throw e;
                }
            }
		}
		public T find(K index) {
            using (ISession session = SessionService.SessionFactory.OpenSession())
            {
                // Get returns null when no row has that id, and the loop below is then skipped.
                T entity = session.Get<T>(index);
                // The session closes on return, so lazy members (such as a user's groups) are
                // loaded now.
                if (entity != null) foreach (var property in typeof(T).GetProperties()) NHibernateUtil.Initialize(property.GetValue(entity));
                return entity;
            }
		}
		public IList<T> findAll() {
            using (ISession session = SessionService.SessionFactory.OpenSession())
            {
                // Unlike find, the lazy members of these entities are not loaded before the
                // session closes.
                return session.CreateCriteria(typeof(T)).List<T>();
            }
		}
		
		public T save(T entity, bool common)
		{
			if(common) {
				SessionService.Session.SaveOrUpdate(entity);
				return entity;
			}
			return this.save(entity);
		}
		
		public void remove(T entity, bool common) {
			if(common) {
				SessionService.Session.Delete(entity);
			} else {
				this.remove(entity);
			}
		}
		public T find(K index, bool common) {
			if(common) {
				// Entities read here stay attached to the shared session, so their lazy members
				// can still load until CloseSession.
				return SessionService.Session.Get<T>(index);
			}
			return this.find(index);
		}
		public IList<T> findAll(bool common) {
			if(common) {
				return SessionService.Session.CreateCriteria(typeof(T)).List<T>();
			}
			return findAll();
		}
	}
}
