/*
 * Manages the editable list of dynamic field definitions for the "CLIENT" model, loading and
 * saving them through EventDispatcher events. LoadData replaces DyFields with the fields returned
 * by a LoadAllFields event. DoAddClient and DoRemoveClient then edit that in-memory collection and
 * SelectedDyField. SaveData checks every name before sending the whole list back in one
 * UpdateAllFields event. DyFields stays null until LoadData succeeds or it is assigned, so the
 * add, remove and save methods need it set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppDto = Dto;
using AppResult = AppEvent.Result;
using AppService = LocalService;
using AppHelper = MySchedular.Util;
using Caliburn.Micro;

namespace MySchedular.ViewModels
{
    using AppResource = AppResource;
    using AppEvent = AppEvent.Event;
    [Export(typeof(DyPropertyCfgTabViewModel))]
    public class DyPropertyCfgTabViewModel : PropertyChangedBase
    {
        #region Data members

        private BindableCollection<AppDto.DyFieldDto> _dyFields;
        public BindableCollection<AppDto.DyFieldDto> DyFields
        {
            get { return _dyFields; }
            set
            {
                _dyFields = value;
                this.NotifyOfPropertyChange(() => DyFields);
            }
        }

        private AppDto.DyFieldDto _selectedDyField;
        public AppDto.DyFieldDto SelectedDyField
        {
            get { return _selectedDyField; }
            set
            {
                _selectedDyField = value;
                this.NotifyOfPropertyChange(() => SelectedDyField);
            }
        }

        #endregion

        /// <summary>
        /// Appends a field with the resource default name and an empty label, then selects it so
        /// the view moves to the new row.
        /// </summary>
        public void DoAddClient()
        {
            var newDyField = new AppDto.DyFieldDto() { Name = AppResource.SchedulerResource.C_NewProperty, Label="" };
            DyFields.Add(newDyField);
            SelectedDyField = newDyField;
            this.NotifyOfPropertyChange(() => DyFields);
        }

        public void DoRemoveClient()
        {
            if (SelectedDyField != null)
            {
                // Finds the selected field by comparing Id values rather than references, and
                // removes only the first match.
                int position = 0;
                for (position = 0; position < DyFields.Count; position++)
                {
                    if (DyFields[position].Id.Equals(SelectedDyField.Id))
                    {
                        DyFields.RemoveAt(position);
                        // Keeps a neighbour selected. Removing index 2 of 3 items leaves 2, so
                        // position becomes 1. Removing the only item gives -1, which clears the
                        // selection.
                        if (position >= DyFields.Count)
                        {
                            position = DyFields.Count - 1;
                        }
                        SelectedDyField = (position >= 0) ? DyFields[position] : null;
                        break;
                    }
                }
            }

            this.NotifyOfPropertyChange(() => DyFields);
        }

        public void SaveData()
        {
            AppHelper.WaitCursor.Show();
            List<AppDto.DyFieldDto> dyFieldList = new List<AppDto.DyFieldDto>();
            
            // Any empty name stops the whole save before dispatch, so a partly checked list is
            // never sent.
            foreach (AppDto.DyFieldDto item in DyFields)
            {
                if (String.IsNullOrEmpty(item.Name))
                {
                    AppHelper.PopUpUtil.Error(AppResource.SchedulerResource.Err_PropertyNameIsEmpty);
                    return;
                }

                dyFieldList.Add((AppDto.DyFieldDto)item);
            }

            // Sends the complete list in one event rather than one change at a time.
            var result = (AppResult.DyFieldEventResult)new AppHelper.EventDispatcher().Dispatch(new AppEvent.DyFieldEvent(AppEvent.DyFieldEvent.UpdateAllFields) { DyFields = dyFieldList, ModelName = "CLIENT" });

            if (!result.Success)
            {
                AppHelper.PopUpUtil.Error(result.Msg);
                return;
            }

            AppHelper.PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_SettingIsSaved);
        }

        public void LoadData()
        {
            AppHelper.WaitCursor.Show();
            var result = (AppResult.DyFieldEventResult)new AppHelper.EventDispatcher().Dispatch(new AppEvent.DyFieldEvent(AppEvent.DyFieldEvent.LoadAllFields) { ModelName = "CLIENT" });

            // On failure the message is shown and the current DyFields is left unchanged.
            if (!result.Success)
            {
                AppHelper.PopUpUtil.Error(result.Msg);
                return;
            }
            // Assigning a new collection raises the DyFields notification; the items added
            // afterwards are reported by the collection itself.
            DyFields = new BindableCollection<AppDto.DyFieldDto>();
            foreach(AppDto.DyFieldDto item in result.DyFields){
                DyFields.Add((AppDto.DyFieldDto)item);
            }
        }
    }
}
