/*
 * Holds one packing entry: its image source, numeric id, description text and checked state. Each
 * setter stores the value and then raises a change notification under the property's name, even
 * when the value has not changed.
 */
namespace VisualPackingList.Models
{
    public class PackItemModel : NotifyBase
    {
        private string _uri;
        private int _idImg;
        private string _descr;
        private bool _isChecked;

        public string Uri { 
            get { return _uri; } 
            set { _uri = value; OnChange("Uri"); }
        }

        public int IDImg { 
            get { return _idImg; } 
            set { _idImg = value; OnChange("IDImg"); }
        }

        public string Description {
            get { return _descr; }
            set { _descr = value; OnChange("Description"); }
        } 

        public bool IsChecked {
            get { return _isChecked; }
            set { _isChecked = value; OnChange("IsChecked"); }
        }
    }
}
