using System.Collections;

namespace App.Dialogs
{
    public partial class ItemComparer : IComparer
    {
    }
}
