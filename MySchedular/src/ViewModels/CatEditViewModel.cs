/*
 * Backs a dialog for creating or editing a product category. The caller sets MyCat and IsCreating;
 * DoSave then dispatches an add or update event and, on success, sets IsSaved and closes the
 * dialog. Through PreviewKeyUp, Escape cancels and Return saves.
 */
using System;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using Dto;
using LocalService;
using System.Windows.Input;
using MySchedular.Other;
using System.Windows;
using MySchedular.Util;
using System.Windows.Controls;
using AppResource;
using AppEvent.Event;
using AppEvent.Result;


namespace MySchedular.ViewModels
{
    [Export(typeof(CatEditViewModel))]
    public class CatEditViewModel : Screen
    {
        public String ParentCatName { get; set; }

        /// <summary>
        /// Chooses between the AddCat and UpdateCat events in DoSave, so the caller must set it
        /// before the dialog is saved.
        /// </summary>
        public Boolean IsCreating = false;

        /// <summary>
        /// Stays false after a cancel or a failed save, so the caller can read it once the dialog
        /// has closed.
        /// </summary>
        public Boolean IsSaved = false;

        /// <summary>
        /// The setter raises no change notification.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                
            }
        }

        private String _displayName = SchedulerResource.DisplayName_Create_Edit_Category;

        private CatItemDto _myCat;
        public CatItemDto MyCat
        {
           get{return _myCat;}
           set
            {
                _myCat = value;
                NotifyOfPropertyChange(() => MyCat);
           }
        }

        public void LoadData()
        {
        }

        public void DoSave()
        {
            // A null or empty name stops the save with an error popup, and no event is dispatched.
            if (String.IsNullOrEmpty(_myCat.Name))
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Account_Password);
                return;
            }
            if (IsCreating)
            {
                var result = new EventDispatcher().Dispatch(
                    new ProdCatEvent(ProdCatEvent.AddCat) { ParentId = _myCat.ParentId, Name = _myCat.Name, Code = _myCat.Code }) as ProdCatEventResult;
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                // The id returned for the new category is written back to MyCat, so the caller's
                // object carries it.
                MyCat.Id = result.CatId;
            }
            else
            {
                // Updates send only the id, name and code; the parent is not changed here.
                var result = new EventDispatcher().Dispatch(
                    new ProdCatEvent(ProdCatEvent.UpdateCat) { CatId = _myCat.Id, Name = _myCat.Name, Code = _myCat.Code });
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
            IsSaved = true;
            PopUpUtil.Info(SchedulerResource.Msg_Save_Success);
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape and Return are checked independently, but since they are different keys, at
            // most one action runs per key release.
            if(e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            if(e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }

    }
}
