/*
 * Presents a payment method DTO to the view as bindable properties, each reading or writing the
 * wrapped DTO and raising change notifications. Assigning Data is the entry point: it rebuilds the
 * association choices, selects the one matching the DTO's AssoTo and sets the read-only state.
 * Name, Label, DoRefund, BkColor and Display all dereference the DTO, so Data must be set before
 * the view reads them. Clicks are passed to subscribers through OnClick.
 */
using AppResource;
using Common;
using Common.Util;
using Dto;
using System;
using System.Collections.Generic;

namespace MySchedular.Other
{
    public class PaymentMethodDtoModel : Caliburn.Micro.PropertyChangedBase
    {

        public PaymentMethodDto _data;
       

        public System.Boolean IsReadOnly { get; set; }

        public System.Boolean IsEnabled { get; set; }

        public PaymentMethodDto Data {
            get {
                return _data;
            }
            set
            {
                _data = value;

                // The choices are rebuilt on every assignment: a null-id "none" entry and an
                // in-store credit entry whose id is the enum member's name.
                List<Dto.ComboBoxListItem> assoTos = new List<ComboBoxListItem>();
                assoTos.Add(new ComboBoxListItem() { Id = null, Display = SchedulerResource.C_None });
                assoTos.Add(new ComboBoxListItem() { Id = InStoreType.Credit.ToString(), Display = SchedulerResource.C_InStore_Credit });

                this.AssoTos = assoTos;
                // Setting the field directly keeps the SelectedAssoTo setter from writing the
                // default null id into the new DTO before the matching loop runs.
                _selectedAssoTo = assoTos[0];

                
                this.NotifyOfPropertyChange(() => Data);
                this.NotifyOfPropertyChange(() => DoRefund);
                this.NotifyOfPropertyChange(() => Name);
                this.NotifyOfPropertyChange(() => Label);
                this.NotifyOfPropertyChange(() => BkColor);

                foreach (Dto.ComboBoxListItem item in AssoTos)
                {
                    // A null AssoTo picks the none entry, and otherwise ids are compared as
                    // strings, so an AssoTo equal to the credit name selects the second entry. If
                    // nothing matches, the first entry stays selected and the DTO's value is not
                    // overwritten.
                    if(((item.Id == null) && ( Data.AssoTo == null)) ||  ((item.Id != null) && item.Id.Equals(Data.AssoTo)))
                    {
                        SelectedAssoTo = item;
                        break;
                    }
                }

                // Whether the method is read-only comes from checking Name against the
                // PaymentMethodType enum, and IsEnabled is always the opposite; neither property
                // raises a change notification.
                IsReadOnly = EnumUtil.CheckEnumInListByDesc<PaymentMethodType>(Name);
                IsEnabled = !IsReadOnly;
              
            
            }
        }


        public String Name { 
            get {
                return _data.Name;
            }
            set
            {
                _data.Name = value;
                this.NotifyOfPropertyChange(() => Name);
            }
        }

     
        public String Label
        {
            get
            {
                return _data.Label;
            }
            set
            {
                _data.Label = value;
              
     

                this.NotifyOfPropertyChange(() => Label);
            }
        }

        public String Display
        {
            get
            {
                // Falls back to Name when Label is null or empty: an empty label and the name
                // "Cash" show "Cash".
                if (!String.IsNullOrEmpty( Data.Label))
                {
                    return Data.Label;
                }
                return Data.Name;
            }
        }

        public Boolean DoRefund
        {
            get
            {
                // The DTO stores the inverse flag, so setting DoRefund to true saves DoReceive as
                // false.
                return !_data.DoReceive;
            }
            set
            {
                _data.DoReceive = !value;

                this.NotifyOfPropertyChange(() => DoRefund);
            }
        }

        /// <summary>
        /// This and the following tooltip properties return fixed resource strings for the view's
        /// captions.
        /// </summary>
        public String Refund
        {
            get
            {
                return SchedulerResource.C_Refund;
            }
        }

        public String LabelTooltip
        {
            get
            {
                return SchedulerResource.Tooltip_PayMethod_Label;
            }
        }

        public String RefundToolTip
        {
            get
            {
                return SchedulerResource.ToolTip_PayMethod_Refund;
            }
        }

        public String NameToolTip
        {
            get
            {
                return SchedulerResource.C_PaymentKeyword;
            }
        }

        public String BkColorTooltip
        {
            get
            {
                return SchedulerResource.Tooltip_SelectBKColor;
            }
        }

        public String AssoTooltip
        {
            get
            {
                return SchedulerResource.C_AssoTo;
            }
        }




        public String BkColor
        {
            get
            {
                return _data.BkColor;
            }
            set
            {
                _data.BkColor = value;

                this.NotifyOfPropertyChange(() => BkColor);
            }
        }


        private System.Collections.Generic.IList<Dto.ComboBoxListItem> _assoTos;

       
        public System.Collections.Generic.IList<Dto.ComboBoxListItem> AssoTos
        {
            get
            {
                return _assoTos;
            }
            set
            {
                this._assoTos = value;
                this.NotifyOfPropertyChange(() => this.AssoTos);
            }
        }


        public Dto.ComboBoxListItem _selectedAssoTo;

   
        public Dto.ComboBoxListItem SelectedAssoTo
        {
            get
            {
                return this._selectedAssoTo;
            }
            set
            {
                this._selectedAssoTo = value;
                this.NotifyOfPropertyChange(() => this.SelectedAssoTo);

                // The check lets a selection be made before any DTO is set; the chosen item itself
                // must not be null, because its Id is read.
                if(Data!=null)
                    Data.AssoTo = this._selectedAssoTo.Id;
            }
        }





        /// <summary>
        /// 点击付款方式事件
        /// </summary>
        public event EventHandler<EventArgs> ClickEventHandler;

        public void OnClick()
        {
            if (ClickEventHandler != null)
            {
                // Raised with this model as sender and null arguments; with no subscribers nothing
                // happens.
                ClickEventHandler(this, null);
            }
        }
    }
}
