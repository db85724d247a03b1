using System;
using System.IO;
using System.Xml.Serialization;
using Dto.Form;

namespace Service
{
    /// <summary>
    /// Custom forms, imported from the XML the form editor writes.
    /// </summary>
    public class MyFormService
    {
        private const string Forms = "MyForm";

        /// <summary>
        /// Reads the form from its XML and stores it under its own id; XML that is no form is a
        /// fault with its message.
        /// </summary>
        public MyFormDto Import(byte[] formData, string op)
        {
            MyFormDto form;
            using (var stream = new MemoryStream(formData))
            {
                form = (MyFormDto)new XmlSerializer(typeof(MyFormDto)).Deserialize(stream);
            }
            var old = DtoStore.Get<MyFormDto>(Forms, form.Id);
            form.CreatedAt = old == null ? DateTime.Now : old.CreatedAt;
            form.CreatedBy = old == null ? op : old.CreatedBy;
            form.UpdatedAt = DateTime.Now;
            form.UpdatedBy = op;
            DtoStore.Save(Forms, form);
            return form;
        }
    }
}
