/*
 * Manages a tree of product categories in catitem, linked by ParentId, plus the
 * category-to-product links in CatProdItem. Roots are found by fixed names. A locked category
 * refuses edits, new children and link changes, and cannot itself be moved or removed. Two
 * recursive SQL queries walk the tree: getSubHierarchyByCatId goes downward and
 * getHierarchyByCatId goes upward, and both include the starting category. RemoveCat uses the
 * downward walk to delete a subtree, and MoveCat uses the upward walk to refuse cycles.
 */
using Dao;
using Dao.Generic;
using Dto;
using System;
using System.Collections.Generic;
using Common.Util;
using AppResource;


namespace Service
{
	public class ProdCatService : IProdCatService
	{
		public ICatItemDao catDao { set; get; }

		/// <summary>
		/// Doubles each single quote so ids can sit inside the single-quoted literals of the SQL
		/// strings built below.
		/// </summary>
		private static string EscapeSql (string value)
		{
			return value == null ? null : value.Replace ("'", "''");
		}

		public CatItemDto getServiceRootCat ()
		{
			// A missing root throws instead of returning null, here and in getRegularProdRootCat.
			CatItem cat = catDao.getRootNode (ConstantUtil.SERVICE_ROOT_NAME);
			if (cat == null)
				throw new Exception ("Service category root not found");
			return cat.TranslateTo<CatItemDto> ();
		}

		public CatItemDto getRegularProdRootCat ()
		{
			CatItem cat = catDao.getRootNode (ConstantUtil.REGULAR_ROOT_NAME);
			if (cat == null)
				throw new Exception ("Regular product category root not found");
			return cat.TranslateTo<CatItemDto> ();
		}

		public CatItemDto getCatById (string id)
		{
			CatItem item = catDao.Get (id);
			CatItemDto cat = item == null ? null : item.TranslateTo<CatItemDto> ();
			if (cat != null)
				cat.Parents = getHierarchyByCatId (cat.Id);
			return cat;
		}

		public void lockCatById (string id, string op)
		{
			CatItem cat = catDao.Get (id);
			if (cat == null)
				throw new Exception (SchedulerResource.Err_CatNotFound);
			cat.IsLocked = true;
			cat.UpdatedAt = DateTime.Now;
			cat.UpdatedBy = op;
			catDao.Update (cat);
		}

		public void unlockCatById (string id, string op)
		{
			CatItem cat = catDao.Get (id);
			if (cat == null)
				throw new Exception (SchedulerResource.Err_CatNotFound);
			cat.IsLocked = false;
			cat.UpdatedAt = DateTime.Now;
			cat.UpdatedBy = op;
			catDao.Update (cat);
		}

		/// <summary>
		/// A missing category throws rather than reading as unlocked.
		/// </summary>
		public Boolean isCatLocked (string id)
		{
			CatItem cat = catDao.Get (id);
			if (cat == null)
				throw new Exception (SchedulerResource.Err_CatNotFound);
			return cat.IsLocked;
		}

		public IList<CatItemDto> getSubHierarchyByCatId (string id)
		{
			List<CatItemDto> ret = new List<CatItemDto> ();
			if (string.IsNullOrEmpty (id))
				return ret;
			// The anchor row is the category itself, and each step adds rows whose parentid is an
			// id already found. Example: A with child B and grandchild C gives A, B and C.
			string query = "WITH RECURSIVE hierarchy (id, parentid, name, code, isLocked) as ( SELECT id, parentid, name, code, islocked FROM catitem WHERE id = :id UNION ALL  SELECT c.id, c.parentid, c.name, c.code, c.islocked FROM CatItem c JOIN hierarchy p ON p.id = c.parentid) SELECT * FROM hierarchy ";
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add ("id", id);
			IList<object[]> list = catDao.QueryList (query, parms);
			if (list != null) {
				foreach (object[] x in list) {
					CatItemDto cat = new CatItemDto ();
					cat.Id = x [0] as string;
					cat.ParentId = x [1] == null ? null : x [1] as string;
					cat.Name = x [2] as string;
					cat.Code = x [3] == null ? null : x [3] as string;
					// The lock column is read as a number: any value above 0 means locked, and
					// null converts to 0, so it reads as unlocked.
					cat.IsLocked = Convert.ToInt16 (x [4]) > 0;
					ret.Add (cat);
				}
			}
			return ret;
		}

		public IList<CatItemDto> getHierarchyByCatId (string id)
		{
			List<CatItemDto> ret = new List<CatItemDto> ();
			if (string.IsNullOrEmpty (id))
				return ret;
			// Walks upward: each step adds the row whose id is the previous row's parentid.
			// Example: starting at C, under B, under A, gives C, B and A, and the walk stops at a
			// row with no parent.
			string query = "WITH RECURSIVE hierarchy (id, parentid, name, code, isLocked) as ( SELECT id, parentid, name, code, islocked FROM catitem WHERE id = :id UNION ALL SELECT c.id, c.parentid, c.name, c.code, c.islocked FROM catitem c JOIN hierarchy p ON p.parentId = c.id) SELECT * FROM hierarchy ";
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add ("id", id);
			IList<object[]> list = catDao.QueryList (query, parms);
			if (list != null) {
				foreach (object[] x in list) {
					CatItemDto cat = new CatItemDto ();
					cat.Id = x [0] as string;
					cat.ParentId = x [1] == null ? null : x [1] as string;
					cat.Name = x [2] as string;
					cat.Code = x [3] == null ? null : x [3] as string;
					cat.IsLocked = Convert.ToInt16 (x [4]) > 0;
					ret.Add (cat);
				}
			}
			return ret;
		}

		public string AddNewCat (string name, string code, string parentId, string op)
		{
			// Children can only be added under an existing, unlocked parent, and the new id is
			// whatever catDao.Save returns.
			CatItem parent = catDao.Get (parentId);
			if (parent == null) {
				throw new Exception (SchedulerResource.Err_ParentCatNotFound);
			}

			if (parent.IsLocked)
				throw new Exception (SchedulerResource.Err_CatIsLocked);
			CatItem item = new CatItem ();
			item.Name = name;
			item.Code = code;
			item.ParentId = parentId;
			item.CreatedAt = DateTime.Now;
			item.CreatedBy = op;
			return catDao.Save (item);
		}

		public void updateCat (string catId, string name, string code, string op)
		{
			CatItem cat = catDao.Get (catId);
			if (cat == null) {
				throw new Exception (SchedulerResource.Err_CatNotFound);
			}
			if (cat.IsLocked)
				throw new Exception (SchedulerResource.Err_CatIsLocked);
			// Only Name and Code change; ParentId and the lock flag stay as they are.
			cat.Name = name;
			cat.Code = code;
			cat.UpdatedAt = DateTime.Now;
			cat.UpdatedBy = op;
			catDao.Update (cat);
		}

		[UnitOfWork]
		public void RemoveCat (string id)
		{
			CatItem cat = catDao.Get (id);
			// A missing category is silently ignored, while roots and locked categories are
			// refused.
			if (cat == null) {
				return;
			}
			if (cat.IsRootNode ())
				throw new Exception (SchedulerResource.Err_CanNotRemoveRootCat);
			if (cat.IsLocked)
				throw new Exception (SchedulerResource.Err_CatIsLocked);

			// The subtree includes the category itself, so deleting every row removes it and all
			// its descendants, one statement per category.
			IList<CatItemDto> list = getSubHierarchyByCatId (cat.Id);
			foreach (CatItemDto x in list) {
				string query = "delete from catitem where id = '" + EscapeSql (x.Id) + "'";
				catDao.RunQueryWithTrans (query);
			}
		}

		public void MoveCat (string catId, string destCatId, string op)
		{
			CatItem cat = catDao.Get (catId);
			if (cat == null)
				throw new Exception (SchedulerResource.Err_CatNotFound);
			if (cat.IsRootNode ()) {
				throw new Exception (SchedulerResource.Err_CanNotMoveRoot);
			}
			if (cat.IsLocked)
				throw new Exception (SchedulerResource.Err_CatIsLocked);

			CatItem destCat = catDao.Get (destCatId);
			if (destCat == null)
				throw new Exception (SchedulerResource.Err_DestCatNotFound);
			if (destCat.IsLocked)
				throw new Exception (SchedulerResource.Err_DestCatIsLocked);

			// The destination's chain includes the destination itself, so finding catId there
			// means the move would put the category under itself or a descendant. Example: moving
			// A under C, where C is under B under A, throws.
			IList<CatItemDto> list = getHierarchyByCatId (destCatId);
			foreach (CatItemDto x in list) {
				if (x.Id.Equals (catId))
					throw new Exception (SchedulerResource.Err_CatHierarchyError);
			}
			cat.ParentId = destCatId;
			catDao.Update (cat);
		}

		[UnitOfWork]
		public void addProdToCat (string prodIds, string catId)
		{
			CatItem cat = catDao.Get (catId);
			if (cat == null) {
				throw new Exception (SchedulerResource.Err_CatNotFound);
			}
			if (cat.IsLocked)
				throw new Exception (SchedulerResource.Err_CatIsLocked);
			// A root category takes no product links; the call returns without inserting.
			if (cat.IsRootNode ())
				return;
			// prodIds is comma-separated, and each id gets its own link row with a fresh ShortGuid
			// id.
			string[] ids = prodIds.Split (',');
			foreach (string x in ids) {
				string query = "Insert into CatProdItem (Id, CatId, ProdId) values( '" + ShortGuid.NewGuid ().ToString () + "', '" + EscapeSql (catId) + "', '" + EscapeSql (x) + "')";
				catDao.RunQueryWithTrans (query);
			}
		}

		[UnitOfWork]
		public void removeProdFromCat (string prodIds, string catId)
		{
			CatItem cat = catDao.Get (catId);
			if (cat == null) {
				throw new Exception (SchedulerResource.Err_CatNotFound);
			}
			if (cat.IsLocked)
				throw new Exception (SchedulerResource.Err_CatIsLocked);
			// Unlike addProdToCat, root categories are not skipped here; the link is deleted for
			// each listed product.
			string[] ids = prodIds.Split (',');
			foreach (string x in ids) {
				string query = "Delete from CatProdItem where catid = '" + EscapeSql (catId) + "' and prodid = '" + EscapeSql (x) + "'";
				catDao.RunQueryWithTrans (query);
			}
		}

		[UnitOfWork]
		public void moveProdsToCat (string prodIds, string sourceCatId, string destCatId)
		{
			CatItem destCat = null;
			// An empty destCatId leaves destCat null, which turns the move into a removal from the
			// source only.
			if (!string.IsNullOrEmpty (destCatId)) {
				destCat = catDao.Get (destCatId);
				if (destCat == null)
					throw new Exception (SchedulerResource.Err_DestCatNotFound);
				if (destCat.IsRootNode ()) {
					throw new Exception (SchedulerResource.Err_CanNotMoveToRoot);
				}
				if (destCat.IsLocked)
					throw new Exception (SchedulerResource.Err_DestCatIsLocked);
			}
			CatItem sourceCat = catDao.Get (sourceCatId);
			if (sourceCat == null)
				throw new Exception (SchedulerResource.Err_SourceCatNotFound);

			if (sourceCat.IsLocked)
				throw new Exception (SchedulerResource.Err_SourceCatIsLocked);
			// Null or empty prodIds give no ids, so nothing changes after the checks.
			string[] ids = string.IsNullOrEmpty (prodIds) ? new string[0] : prodIds.Split (',');
			foreach (string x in ids) {
				// Each product's source link is deleted before its destination link is inserted.
				string query = "Delete from CatProdItem where catid = '" + EscapeSql (sourceCatId) + "' and prodid = '" + EscapeSql (x) + "'";
				catDao.RunQueryWithTrans (query);
				if (destCat != null) {
					query = "Insert into CatProdItem (Id, CatId, ProdId) values( '" + ShortGuid.NewGuid ().ToString () + "', '" + EscapeSql (destCatId) + "', '" + EscapeSql (x) + "')";
					catDao.RunQueryWithTrans (query);
				}
			}
		}

		public IList<CatItemDto> getAllCats ()
		{
			IList<CatItem> list = catDao.List ();
			List<CatItemDto> ret = new List<CatItemDto> ();
			if (list != null) {
				foreach (CatItem x in list) {
					ret.Add (x.TranslateTo<CatItemDto> ());
				}
			}
			return ret;
		}

		public IList<CatItemDto> getChildCats (string catId)
		{
			// Loads every category and keeps those whose ParentId equals catId, so only direct
			// children are returned; categories without a parent never match.
			IList<CatItem> list = catDao.List ();
			List<CatItemDto> ret = new List<CatItemDto> ();
			if (list != null) {
				foreach (CatItem x in list) {
					if (x.ParentId != null && x.ParentId.Equals (catId))
						ret.Add (x.TranslateTo<CatItemDto> ());
				}
			}
			return ret;
		}
	}
}
