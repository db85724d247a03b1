/*
 * Wraps a sale record DTO for binding: it exposes the record's text and whether a remove control
 * is shown, and passes click and select actions to subscribers. Assigning Data refreshes the
 * Display and ItemRemovability bindings that depend on it.
 */
using AppResource;
using Caliburn.Micro;
using Dto;
using System;
using System.Windows;

namespace MySchedular.Other
{
    public class SaleRecordDtoModel  : PropertyChangedBase
    {
        public SaleRecordDto _data;

        public SaleRecordDto Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                this.NotifyOfPropertyChange(() => Data);
                this.NotifyOfPropertyChange(() => Display);
                this.NotifyOfPropertyChange(() => ItemRemovability);
            }
        }


        /// <summary>
        /// 点击事件
        /// </summary>
        public event EventHandler<EventArgs> ClickEventHandler;

        public void OnClick()
        {
            if (ClickEventHandler != null)
            {
                ClickEventHandler(this, null);
            }
        }


        /// <summary>
        /// 选择事件
        /// </summary>
        public event EventHandler<EventArgs> SelectEventHandler;

        public void OnSelect()
        {
            if (SelectEventHandler != null)
            {
                SelectEventHandler(this, null);
            }
        }


        public String Display
        {
            get
            {
                // Display is null while no record has been set.
                if (_data != null)
                {
                    return _data.SaleStr;
                }


                return null;
            }
        }

        public String RemoveToolTip
        {
            get
            {
                return SchedulerResource.C_Delete;
            }
        }


        public Visibility ItemRemovability
        {
            get
            {
                // A record with a positive number hides its remove control, and zero or a negative
                // number keeps it visible. This reads the DTO without a null check, so Data must
                // be set first. Hidden still reserves the control's space in the layout.
                if (_data.RecordNo > 0)
                {
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

    }
}
