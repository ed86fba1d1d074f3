// Stand-in for ComponentOne C1FlexGrid, written from this project's callers; not ComponentOne code.
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// A control that can edit a grid cell in place. The project's editors implement every member;
    /// no grid that calls them exists here.
    /// </summary>
    public interface IC1EmbeddedEditor
    {
        /// <summary>Sets up the editor with the cell's value.</summary>
        void C1EditorInitialize(object value, IDictionary editorAttributes);

        /// <summary>The value to store in the cell.</summary>
        object C1EditorGetValue();

        /// <summary>Whether the edited value may be stored.</summary>
        bool C1EditorValueIsValid();

        /// <summary>Whether a key ends the edit.</summary>
        bool C1EditorKeyDownFinishEdit(KeyEventArgs e);

        /// <summary>Moves the editor over the cell.</summary>
        void C1EditorUpdateBounds(Rectangle rc);

        /// <summary>The text shown for a value with a mask.</summary>
        string C1EditorFormat(object value, string mask);

        /// <summary>The kind of editing (none, modal or drop-down).</summary>
        UITypeEditorEditStyle C1EditorGetStyle();
    }
}
