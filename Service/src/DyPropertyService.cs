/*
 * Stores per-model dynamic field definitions and per-instance values for those fields, and joins
 * the two for reading. Field definitions are replaced as a whole per model name, and values are
 * replaced as a whole per instance id by deleting and then re-saving. GetEntriesByInstanceId
 * returns DyProperty objects whose Id is the field id. UpdateEntriesForInstance writes that same
 * Id back as FieldId, so a list read from one can be edited and passed to the other.
 */
using Dao;
using Dao.Generic;
using Dto;
using Common.Util;
using System.Collections.Generic;

namespace Service
{
	public class DyPropertyService : IDyPropertyService
	{
		public IDyFieldDao fieldDao { set; get; }
		public IDyEntryDao entryDao { set; get; }

		/// <summary>
		/// Doubles each single quote so the value can sit inside a single-quoted SQL literal; null
		/// passes through as null.
		/// </summary>
		private static string EscapeSql (string value)
		{
			return value == null ? null : value.Replace ("'", "''");
		}

		[UnitOfWork]
		public void UpdatePropertiesForModel (string modelName, IList<DyFieldDto> fields)
		{
			// Removing first drops any field left out of the list, so the model ends up with just
			// the fields passed in.
			fieldDao.RemoveByModelName (modelName);
			foreach (DyFieldDto x in fields) {
				// The modelName argument overrides any ModelName already set on the caller's DTOs.
				x.ModelName = modelName;
				fieldDao.Save (x.TranslateTo<DyField> ());
			}
		}

		public IList<DyFieldDto> GetModelFields (string modelName)
		{
			List<DyFieldDto> ret = new List<DyFieldDto> ();
			IList<DyField> list = fieldDao.ListByModelName (modelName);
			if (list != null) {
				foreach (DyField x in list) {
					ret.Add (x.TranslateTo<DyFieldDto> ());
				}
			}
			return ret;
		}

		public IList<DyProperty> GetEntriesByInstanceId (string modelName, string instanceId)
		{
			IList<DyField> fields = fieldDao.ListByModelName (modelName);
			IList<DyEntry> entries = entryDao.GetByInstanceId (instanceId);
			IList<DyProperty> ret = new List<DyProperty> ();
			if (fields == null)
				return ret;
			foreach (DyField x in fields) {
				DyProperty p = new DyProperty ();
				p.Id = x.Id;
				p.ModelName = x.ModelName;
				p.Label = x.Label;
				p.Name = x.Name;
				if (entries != null) {
					foreach (DyEntry y in entries) {
						// Only the first entry for a field is used; fields with no entry keep
						// EntryId, InstanceId and FieldValue unset.
						if (y.FieldId.Equals (x.Id)) {
							p.EntryId = y.Id;
							p.InstanceId = y.InstanceId;
							p.FieldValue = y.FieldValue;
							break;
						}
					}
				}
				ret.Add (p);
			}
			return ret;
		}

		public Dictionary<string, Dictionary<string, DyEntryDto>> GetAllEntries (string modelName)
		{
			string query = "select de.id, de.fieldid, de.instanceid, de.fieldvalue from dyentry de left join dyfield df on df.id = de.fieldid where df.modelname = :modelName";
			Dictionary<string, Dictionary<string, DyEntryDto>> ret = new Dictionary<string, Dictionary<string, DyEntryDto>> ();
			Dictionary<string, object> parms = new Dictionary<string, object> ();
			parms.Add ("modelName", modelName ?? string.Empty);
			IList<object[]> list = entryDao.QueryList (query, parms);
			foreach (object[] x in list) {
				DyEntryDto dto = new DyEntryDto ();
				dto.Id = x [0] as string;
				dto.FieldId = x [1] as string;
				dto.InstanceId = x [2] as string;
				dto.FieldValue = x [3] as string;
				if (!ret.ContainsKey (dto.FieldId))
					ret.Add (dto.FieldId, new Dictionary<string, DyEntryDto> ());
				// The result maps field id to instance id to entry; a second row for the same
				// field and instance makes Dictionary.Add throw.
				ret [dto.FieldId].Add (dto.InstanceId, dto);
			}
			return ret;
		}

		[UnitOfWork]
		public void UpdateEntriesForInstance (IList<DyProperty> entries, string instanceId)
		{
			string query = "delete from DYENTRY where instanceid = '" + EscapeSql (instanceId) + "'";
			entryDao.RunQueryWithTrans (query);
			// This check runs after the delete, so a null list clears every value for the
			// instance.
			if (entries == null)
				return;
			foreach (DyProperty x in entries) {
				DyEntry entry = new DyEntry ();
				entry.FieldId = x.Id;
				entry.FieldValue = x.FieldValue;
				entry.InstanceId = instanceId;
				entryDao.Save (entry);
			}
		}
	}
}
