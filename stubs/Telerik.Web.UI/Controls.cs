// Stands in for Telerik's commercial RadComboBox and RadTreeView: only the members OComboSelector calls,
// rendered as plain HTML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using static System.Web.HttpUtility;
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

    public class RadComboBoxItemCollection : ControlCollection
    {
        internal RadComboBoxItemCollection(Control owner) : base(owner) { }
        public new RadComboBoxItem this[int index] { get { return (RadComboBoxItem)base[index]; } }
    }

    public class RadComboBox : WebControl, IPostBackDataHandler
    {
        public RadComboBoxItemCollection Items { get { return (RadComboBoxItemCollection)Controls; } }
        public string Text { get; set; }
        public string SelectedValue { get; set; }
        public string EmptyMessage { get; set; }
        public bool AutoPostBack { get; set; }
        public string OnClientDropDownOpened { get; set; }

        protected override ControlCollection CreateControlCollection() { return new RadComboBoxItemCollection(this); }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write("<input name=\"{0}\" value=\"{1}\" placeholder=\"{2}\" onclick=\"{3}(this)\" onchange=\"{4}\"/>"
                + "<input type=\"hidden\" name=\"{0}_Value\" value=\"{5}\"/>", UniqueID, HtmlAttributeEncode(Text),
                HtmlAttributeEncode(EmptyMessage), OnClientDropDownOpened,
                AutoPostBack ? Page.ClientScript.GetPostBackEventReference(this, "") : "", HtmlAttributeEncode(Items[0].Value));
            base.RenderContents(writer);
        }

        /// <summary>
        /// Posted text and value go only into Items[0], and the method always returns false, so no
        /// change event fires in this stub; Telerik's RadComboBox sets Text and SelectedValue from
        /// the post and raises its change events when they differ.
        /// </summary>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Items[0].Text = postCollection[postDataKey];
            Items[0].Value = postCollection[postDataKey + "_Value"];
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }

    public class RadTreeNodeCollection : List<RadTreeNode> { }

    public class RadTreeNode
    {
        private readonly RadTreeView _treeView;
        internal RadTreeNode(RadTreeView treeView) { _treeView = treeView; Nodes = new RadTreeNodeCollection(); }
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Expanded { get; set; }
        public RadTreeNodeCollection Nodes { get; private set; }
        public bool Selected
        {
            get { return _treeView.SelectedNode == this; }
            set { if (value) _treeView.SelectedNode = this; else if (Selected) _treeView.SelectedNode = null; }
        }
    }

    public class RadTreeView : WebControl
    {
        internal RadTreeNode SelectedNode;
        public RadTreeNodeCollection Nodes { get; private set; } = new RadTreeNodeCollection();
        public object DataSource { get; set; }
        public string DataFieldID { get; set; }
        public string DataFieldParentID { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        public string OnClientNodeClicking { get; set; }

        // Makes a node of each row, under the row whose ID is its parent ID, else at the root.
        public override void DataBind()
        {
            Nodes = new RadTreeNodeCollection();
            var byId = new Dictionary<string, RadTreeNode>();
            var parentIds = new List<Tuple<RadTreeNode, string>>();
            object source = DataSource is DataSet ? ((DataSet)DataSource).Tables[0] : DataSource;
            foreach (object row in source is IListSource ? ((IListSource)source).GetList() : (IEnumerable)source)
            {
                var node = new RadTreeNode(this) { Text = Field(row, DataTextField), Value = Field(row, DataValueField) };
                byId[Field(row, DataFieldID)] = node;
                parentIds.Add(Tuple.Create(node, Field(row, DataFieldParentID)));
            }
            foreach (var pair in parentIds)
            {
                RadTreeNode parent;
                (byId.TryGetValue(pair.Item2, out parent) ? parent.Nodes : Nodes).Add(pair.Item1);
            }
        }

        private static string Field(object row, string field)
        {
            return Convert.ToString(DataBinder.GetPropertyValue(row, field));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(writer, Nodes);
        }

        private void RenderNodes(HtmlTextWriter writer, RadTreeNodeCollection nodes)
        {
            writer.Write("<ul>");
            foreach (RadTreeNode node in nodes)
            {
                string span = string.Format("<span data-value=\"{0}\" onclick=\"{1}(this)\"{2}>{3}</span>", HtmlAttributeEncode(node.Value),
                    OnClientNodeClicking, node.Selected ? " class=\"selected\"" : "", HtmlEncode(node.Text));
                if (node.Nodes.Count == 0)
                {
                    writer.Write("<li>" + span + "</li>");
                    continue;
                }
                writer.Write("<li><details{0}><summary>{1}</summary>", node.Expanded ? " open" : "", span);
                RenderNodes(writer, node.Nodes);
                writer.Write("</details></li>");
            }
            writer.Write("</ul>");
        }
    }
}
