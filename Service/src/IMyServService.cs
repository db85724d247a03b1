/*
 * Declares lookup, listing, creation, update and removal of services as ServiceDto, including
 * per-category listings split into active and all, and an existence check by id.
 */
using Dto;
using System.Collections.Generic;

namespace Service
{
    public interface IMyServService
    {
        ServiceDto getServiceById(string id);

        IList<ServiceDto> findAllServices();
        IList<ServiceDto> findActiveServices();

        void deleteServiceById(string id);

        void createService(ServiceDto data);

        void updateService(ServiceDto data);

        bool serviceExist(string Id);

        IList<ServiceDto> findActiveServicesByCat(string catId);
        IList<ServiceDto> findAllServicesByCat(string catId);

        void createSampleService();
    }
}
