using System.Collections.Generic;
using Dao;
using Common;
using Dto;

namespace Service
{
    /// <summary>
    /// User-defined fields per model name, with values per instance.
    /// </summary>
    public interface IDyPropertyService
    {

        void UpdatePropertiesForModel(string modelName, IList<DyFieldDto> fields);

        IList<DyFieldDto> GetModelFields(string modelName);

        IList<DyProperty> GetEntriesByInstanceId(string modelName, string instanceId);

        /// <summary>
        /// Writes the given field values for one instance.
        /// </summary>
        void UpdateEntriesForInstance(IList<DyProperty> entries, string instanceId);

        /// <returns>a dictionary uses instance-id as key. Value is  a dictionary of field's and its value.</returns>
        Dictionary<string, Dictionary<string, DyEntryDto>> GetAllEntries(string modelName);


    }
}
