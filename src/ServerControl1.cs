/*
 * A web control that puts a tree view inside the single item of a combo box, so the drop-down
 * offers a hierarchy to pick one node from. Every property accessor calls EnsureChildControls, so
 * the tree and Items[0] exist before data-binding settings are passed on to the tree. The
 * selection is kept in ViewState under two keys. Setting either SelectedValue or SelectedText
 * searches the tree depth-first, marks the match selected, expands its ancestors and copies its
 * text and value onto the combo box. OnPreRender later copies the item's text back into the box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.Web.UI.HtmlControls;


namespace OComboSelector
{
    [ToolboxData("<{0}:ServerControl1 runat=server></{0}:ServerControl1>")]
    public class ServerControl1 : WebControl
    {
        private RadComboBox _comboBox;
        /// <summary>
        /// The tree sits inside a div in the template of the combo box's only item, so the tree is
        /// what the drop-down shows.
        /// </summary>
        private RadTreeView _treeView;
        private Label _label;
        bool _isPropertyChanged = false;
        bool _isSelectedValueChanged = false;
        /// <summary>
        /// Searches nodes by display text, so when two nodes share a text, the first one met
        /// depth-first wins. Reading it before any selection is stored gives null.
        /// </summary>
        public string SelectedText
        { get { return ViewState["SelectedText"]?.ToString(); } set { EnsureChildControls(); RadTreeNode node = GetNodeByText(_treeView.Nodes, value); if (node != null) { node.Selected = true; _comboBox.Items[0].Text = value ; _comboBox.Items[0].Selected = true;  _comboBox.Text = value; _comboBox.SelectedValue = node.Value; ViewState["SelectedValue"] = node.Value; ViewState["SelectedText"] = value; } } }

        /// <summary>
        /// A value that matches no node changes nothing: the earlier selection, ViewState and box
        /// text all stay as they were.
        /// </summary>
        public string SelectedValue
        {
            // Null until a value has been stored, because ViewState holds no entry before the
            // first successful set.
            get { return ViewState["SelectedValue"]?.ToString(); }
            set
            {
                EnsureChildControls();
                RadTreeNode node = GetNodeByValue(_treeView.Nodes, value);
                if (node != null)
                {
                    node.Selected = true;
                    _comboBox.Items[0].Text = node.Text;                    
                    _comboBox.Items[0].Selected = true;
                    
                    _comboBox.Text = node.Text;
                    _comboBox.SelectedValue = node.Value;
                    // The value is stored as passed in, while the text stored next to it comes
                    // from the node that was found.
                    ViewState["SelectedValue"] = value;
                    ViewState["SelectedText"] = node.Text;
                }
            }
        }
        public string ComboSelectedValue
        { get {return _comboBox.Items[0].Value ;  } }
        /// <summary>
        /// The tree is bound from DataSource, using the field names set through the properties
        /// below, before the base binding runs.
        /// </summary>
        public override void DataBind()
        {
            _treeView.DataBind();
            base.DataBind();
        }
        public string EmptyMessage
        {            
            get { 
                EnsureChildControls();return  _comboBox.EmptyMessage; }
            set {
                EnsureChildControls();
                _comboBox.EmptyMessage = value; }
        }
        public string DataFieldID
        {
            get { EnsureChildControls();return _treeView.DataFieldID; }
            set { EnsureChildControls(); _treeView.DataFieldID = value; }
        }
        public string DataTextField
        {
            get { EnsureChildControls(); return _treeView.DataTextField; }
            set { EnsureChildControls(); _treeView.DataTextField = value; }
        }
        public string DataValueField
        {
            get { EnsureChildControls ();return _treeView.DataValueField; }
            set { EnsureChildControls(); _treeView.DataValueField = value; }
        }
        /// <summary>
        /// Together with DataFieldID, this builds the hierarchy: a row whose parent-ID field
        /// matches another row's ID becomes that row's child.
        /// </summary>
        public string DataFieldParentID
        {
            get { EnsureChildControls(); return _treeView.DataFieldParentID; }
            set { EnsureChildControls(); _treeView.DataFieldParentID = value; }
        }
        public bool AutoPostBack
        {
            get { EnsureChildControls();return _comboBox.AutoPostBack; }
            set
            {
                EnsureChildControls();
                _comboBox.AutoPostBack = value;
            }
        }
        public object DataSource { get { EnsureChildControls();return _treeView.DataSource; }
            set { EnsureChildControls(); _treeView.DataSource = value; } }



        /// <summary>
        /// Example: for the tree A(1) &gt; B(2) &gt; C(3), searching for "3" recurses through A and
        /// then B, and finds C. On the way back, B is expanded and then A, so the match is visible
        /// when the drop-down opens.
        /// </summary>
        private RadTreeNode GetNodeByValue(RadTreeNodeCollection nodes, string value)
        {            
            EnsureChildControls();
            RadTreeNode ret = null;
            foreach (RadTreeNode n in nodes)
            {
                // Depth-first search that returns the first match. Only the branches on the path to
                // the match are expanded.
                if (n.Value == value) { ret = n; break; }
                if (n.Nodes.Count > 0)
                {
                    ret = GetNodeByValue(n.Nodes, value);
                    // The break stops at the first subtree that holds a match, so later siblings
                    // are neither searched nor expanded.
                    if (ret != null) { n.Expanded = true; break; }
                }
            }
            
            return ret;
        }
        private RadTreeNode GetNodeByText(RadTreeNodeCollection nodes, string value)
        {
            EnsureChildControls();
            RadTreeNode ret = null;
            foreach (RadTreeNode n in nodes)
            {
                // The same walk as GetNodeByValue, but matching display text with ordinal,
                // case-sensitive string equality.
                if (n.Text == value) { ret = n; break; }
                if (n.Nodes.Count > 0)
                {
                    ret = GetNodeByText(n.Nodes, value);
                    if (ret != null) { n.Expanded = true; break; }
                }
            }
            return ret;
        }
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // The combo box and tree view are built here, so that Items[0] and the tree exist
            // whenever a property setter runs, even while the page is built from markup.
            _comboBox = new RadComboBox() {ID ="InternalComboBox" };
            _treeView = new RadTreeView() { ID = "TreeView" };
            RadComboBoxItem item = new RadComboBoxItem();
            HtmlGenericControl div = new HtmlGenericControl("div");
            this.Controls.Add(_comboBox);
           
            _comboBox.Items.Add(item);
            item.Controls.Add(div);
            div.Controls.Add(_treeView);
            div.ID = "itemTemplate";           
            // These handlers are given only as names of client-side script functions, which the
            // browser looks up when the drop-down opens or a node is clicked.
            _comboBox.OnClientDropDownOpened = "_onClientDropDownOpenedHandler";
            _treeView.OnClientNodeClicking = "_nodeClicking";
        }

        protected override void Render(HtmlTextWriter writer)
        {          
            base.Render(writer);
                        
        }

        protected override void OnInit(EventArgs e)
        {
            // The box takes the control's Width here, once the markup has set it.
            EnsureChildControls();
            _comboBox.Width = Width;
            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Puts the item's text into the box just before rendering, so the box shows the
            // selected node's text even if the box text changed after the selection was made.
            _comboBox.Text = _comboBox.Items[0].Text;
            base.OnPreRender(e);
        }
    }
}
