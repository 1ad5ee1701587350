// Stands in for Telerik's commercial RadComboBox: only the members OComboSelector calls, as plain HTML.
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadComboBoxItem : Control
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
    }

    public class RadComboBoxItemCollection
    {
        private readonly Control _owner;
        internal RadComboBoxItemCollection(Control owner) { _owner = owner; }
        public void Add(RadComboBoxItem item) { _owner.Controls.Add(item); }
        public RadComboBoxItem this[int index] { get { return (RadComboBoxItem)_owner.Controls[index]; } }
    }

    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        public RadComboBox() { Items = new RadComboBoxItemCollection(this); }
        public RadComboBoxItemCollection Items { get; private set; }
        public string Text { get; set; }
        public string SelectedValue { get; set; }
        public string EmptyMessage { get; set; }
        public bool AutoPostBack { get; set; }
        public string OnClientDropDownOpened { get; set; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute("name", UniqueID);
            writer.AddAttribute("value", Text);
            writer.AddAttribute("placeholder", EmptyMessage);
            writer.AddAttribute("onclick", OnClientDropDownOpened + "(this)");
            if (AutoPostBack)
            {
                writer.AddAttribute("onchange", Page.ClientScript.GetPostBackEventReference(this, ""));
            }
            writer.RenderBeginTag("input");
            writer.RenderEndTag();
            writer.AddAttribute("type", "hidden");
            writer.AddAttribute("name", UniqueID + "_Value");
            writer.AddAttribute("value", Items[0].Value);
            writer.RenderBeginTag("input");
            writer.RenderEndTag();
            base.RenderContents(writer);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Items[0].Text = postCollection[postDataKey];
            Items[0].Value = postCollection[postDataKey + "_Value"];
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }
}
