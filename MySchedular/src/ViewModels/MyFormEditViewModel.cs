/*
 * Edits a form as raw XML text. Assigning Item serializes the DTO into FormXml, which the view
 * edits. DoSave encodes the current FormXml text, not Item, as UTF-8 and dispatches an import
 * event. On success it sets Saved and closes, so callers can check Saved once the dialog has gone.
 */
using AppEvent.Event;
using AppResource;
using Dto.Form;
using Dto.Form.Fields;
using Caliburn.Micro;
using MySchedular.Util;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Windows.Input;
using System.Xml.Serialization;

namespace MySchedular.ViewModels
{
    [Export(typeof(MyFormEditViewModel))]
    public class MyFormEditViewModel : ManagedViewModel<Views.MyFormEditView>
    {
        /// <summary>
        /// Set true only after a successful import in DoSave.
        /// </summary>
        public bool Saved;
        public bool IsCreating;
        protected override void RefreshView()
        {
        }

        private string _displayName = "添加/编辑表单";

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private MyFormDto _item;

        public MyFormDto Item
        {
            get { return _item; }
            set
            {
                _item = value;
                NotifyOfPropertyChange(() => Item);
                if (_item != null)
                {
                    // The two field types are passed as extra types so fields of those derived
                    // types can be written. Any other derived field type must be added here before
                    // it can serialize.
                    var xmlser = new XmlSerializer(typeof(MyFormDto), new Type[] { typeof(ParagraphFieldDto), typeof(SingleLineFieldDto) });

                    using (var stream = new MemoryStream())
                    {
                        xmlser.Serialize(stream, _item);
                        // Rewinds the stream after writing; without this the reader starts at the
                        // end and returns an empty string.
                        stream.Position = 0;
                        var reader = new StreamReader(stream);
                        var txt = reader.ReadToEnd();
                        FormXml = txt;
                        stream.Close();
                    }
                }
                else
                {
                    // A null form clears the editor text.
                    FormXml = "";
                }
            }
        }

        private string _formXml;

        public string FormXml
        {
            get { return _formXml; }
            set { _formXml = value;
                NotifyOfPropertyChange(() => FormXml);
            }
        }
                #region data access methods
		public void LoadData()
        {
            WaitCursor.Show();

        }
        #endregion
		
        #region operations

        public void DoSave()
        {
            WaitCursor.Show();
            var evt = new MyFormEvent(MyFormEvent.ImportForm);
            evt.FormData = System.Text.Encoding.UTF8.GetBytes(_formXml);
            var result = new EventDispatcher().Dispatch(evt, null);
            // On failure the dialog stays open with its text intact, so the user can correct it
            // and try again.
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            Saved = true;
            TryClose();

        }

        public void DoCancel()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            // The two key checks are independent. Return saves and closes the dialog on success,
            // and Escape closes it without saving.
            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }
        #endregion
    }
}
