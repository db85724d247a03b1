/*
 * Declares resource management: listing, finding, creating and updating resources as
 * ResourceInfoDto, keeping their working hours as TimeSpanInfoDto, and moving resources up or down
 * in order.
 */
using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    public interface IResourceService
    {
        IList<ResourceItem> getResources();

        IList<TimeSpanInfoDto> getAllWorkingHours();

        IList<TimeSpanInfoDto> getWorkingHoursByResource(String resourceId);

        void deleteWorkingHours(String resourceId);

        void addWorkingHour(TimeSpanInfoDto data);

        IList<ResourceInfoDto> getAllResources();

        IList<ResourceInfoDto> getActiveResources();
        ResourceInfoDto findResourceById(String id);

        bool updateResource(ResourceInfoDto data);

        bool createResource(ResourceInfoDto data);

        void InitialByResource(string resourceId);

        void CreateSampleResource();
        void MoveUpResource(string id);

        void MoveDownResource(string id);

        IList<string> getTitles();

        /// <summary>
        /// Overload of getActiveResources that takes an appointment start and end, unlike the
        /// parameterless form above.
        /// </summary>
        IList<ResourceInfoDto> getActiveResources(DateTime apptStart, DateTime apptEnd);
    }
}
