/*
 * Renders a two-list picker. Buttons move selected options between the left and right boxes in the
 * browser, and the server reads the right box's final contents from the posted form. DataBind
 * fills both boxes from any enumerable. On postback, RightItems rebuilds the right box from
 * Request.Form rather than view state. This works because an on-submit script selects every right
 * option first, and a browser posts only selected options.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dotnetcms.Controls
{
    // two list boxes; items are moved (and added by AddListItem) on the client, and the right box posts all its items
    public class xMover : CompositeControl
    {
        private ListBox leftlstbox;
        private ListBox rightlstbox;

        public object LeftListDataSource { get; set; }

        public object RightListDataSource { get; set; }

        public ListItemCollection RightItems
        {
            get
            {
                // The boxes exist only after CreateChildControls, and this call forces it, so the
                // getter works before the page builds the control tree.
                EnsureChildControls();
                if (Page != null && Page.IsPostBack)
                {
                    rightlstbox.Items.Clear();
                    // UniqueID is the name the select posts under; GetValues returns null when
                    // nothing was selected, e.g. when the right box was emptied, so the list stays
                    // empty.
                    string[] values = Page.Request.Form.GetValues(rightlstbox.UniqueID);
                    if (values != null)
                    {
                        foreach (string value in values)
                        {
                            rightlstbox.Items.Add(value);
                        }
                    }
                }
                return rightlstbox.Items;
            }
        }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            leftlstbox = new ClientListBox();
            leftlstbox.ID = "leftlstbox";
            rightlstbox = new ClientListBox();
            rightlstbox.ID = "rightlstbox";
            foreach (ListBox box in new ListBox[] { leftlstbox, rightlstbox })
            {
                box.SelectionMode = ListSelectionMode.Multiple;
                box.Rows = 10;
                box.Width = Unit.Pixel(160);
                Controls.Add(box);
            }
        }

        public override void DataBind()
        {
            EnsureChildControls();
            Fill(leftlstbox, LeftListDataSource);
            Fill(rightlstbox, RightListDataSource);
        }

        private static void Fill(ListBox box, object source)
        {
            // Clearing first stops a repeated DataBind from stacking items; each item's string
            // form is both text and value, and empty strings and duplicates are skipped.
            box.Items.Clear();
            IEnumerable items = source as IEnumerable;
            if (items == null)
            {
                return;
            }
            foreach (object item in items)
            {
                string text = Convert.ToString(item);
                if (text != "" && box.Items.FindByValue(text) == null)
                {
                    box.Items.Add(text);
                }
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Registered once per page by type and key, so several pickers share one script.
            // AddListItem skips an option whose value the target already holds. In xMoverMove the
            // index advances only when an option stays, because remove(i) shifts the next option
            // into position i.
            Page.ClientScript.RegisterClientScriptBlock(typeof(xMover), "xMover",
                "function AddListItem(sel, text, value) { for (var i = 0; i < sel.options.length; i++) { if (sel.options[i].value == value) return; } sel.options[sel.options.length] = new Option(text, value); }\n" +
                "function xMoverMove(from, to) { from = document.getElementById(from); to = document.getElementById(to); for (var i = 0; i < from.options.length; ) { var o = from.options[i]; if (o.selected) { AddListItem(to, o.text, o.value); from.remove(i); } else { i++; } } }\n" +
                "function xMoverSelectAll(id) { var sel = document.getElementById(id); if (sel) { for (var i = 0; i < sel.options.length; i++) sel.options[i].selected = true; } }\n", true);
            // Keyed by ClientID, so each instance adds a select-all of its own right box to the
            // form's submit handler.
            Page.ClientScript.RegisterOnSubmitStatement(typeof(xMover), ClientID, "xMoverSelectAll('" + rightlstbox.ClientID + "');");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            leftlstbox.RenderControl(writer);
            writer.Write("<span style=\"display:inline-block;vertical-align:top;margin:0 8px\">");
            // {0} and {1} are the two boxes' ClientIDs: >> moves from left to right, and << swaps
            // them to move back; type button means neither button submits the form.
            writer.Write("<input type=\"button\" value=\"&gt;&gt;\" onclick=\"xMoverMove('{0}','{1}')\" /><br />", leftlstbox.ClientID, rightlstbox.ClientID);
            writer.Write("<input type=\"button\" value=\"&lt;&lt;\" onclick=\"xMoverMove('{1}','{0}')\" />", leftlstbox.ClientID, rightlstbox.ClientID);
            writer.Write("</span>");
            rightlstbox.RenderControl(writer);
        }

        // options are added on the client, so the posted values are not checked against the rendered ones
        private class ClientListBox : ListBox
        {
            protected override bool LoadPostData(string postDataKey, NameValueCollection postCollection)
            {
                // Returning false skips ListBox's own post handling, which would check each posted
                // value against the rendered items; the values are read in RightItems instead, and
                // no selection-changed event is raised.
                return false;
            }
        }
    }
}
