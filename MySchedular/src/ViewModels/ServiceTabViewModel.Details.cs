/*
 * Read-only flags that the view binds to for enabling category and service commands. Creating or
 * changing services requires a selected category that is not locked, while removing or editing a
 * service only requires a selected service. The SelectedService and SelectedServiceCat setters
 * raise change notifications for these flags. LockVisible and UnlockVisible always return
 * Collapsed.
 */
using System.ComponentModel.Composition;
using System.Windows;
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Common.Util;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using Other;

namespace MySchedular.ViewModels
{
    public partial class ServiceTabViewModel : ManagedViewModel<ServiceTabView>
    {
        public bool CatNotReadOnly { get { return SelectedServiceCat != null && !SelectedServiceCat.IsLocked; } }
        public bool ServiceRemovable { get { return SelectedService != null; } }
        public bool CanCreateServie { get { return ( SelectedServiceCat != null && !SelectedServiceCat.IsLocked); } }
        public bool ServiceNotReadOnly { get { return ( SelectedService != null && SelectedServiceCat != null && !SelectedServiceCat.IsLocked); } }
        public bool ServiceEditable { get { return SelectedService != null; } }
        

        public Visibility LockVisible { get { return Visibility.Collapsed; } }
        public Visibility UnlockVisible { get { return Visibility.Collapsed; } }
    }
}
