/*
 * Wraps one RoleCheckBoxItem for display. The read-only values pass straight through to Role, so
 * Role must be set before any getter runs. Setting IsEnabled writes back to the role and asks the
 * owning AccountEditViewModel, if one is set, to recompute permissions.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;

namespace MySchedular.ViewModels
{
    public class RoleItemViewModel
    {
        public RoleCheckBoxItem Role { get; set; }
        public string Name { get { return Role.Name; } }
        public string Description { get { return Role.Description; } }
        public bool IsActive { get { return Role.IsActive; } }
        public string IsActiveLabel
        {
            get
            {
                // The flag becomes a localized yes or no label.
                return IsActive ? SchedulerResource.C_YES : SchedulerResource.C_NO;
            }
        }
        public bool IsEnabled
        {
            get { return Role.IsEnabled; }
            set
            {
                Role.IsEnabled = value;
                // Model is optional; without it, the role's flag still changes but nothing is
                // recomputed.
                if (Model != null)
                {
                    Model.RefreshPermissions();
                }
            }
        }

        public AccountEditViewModel Model { get; set; }
    }
}
