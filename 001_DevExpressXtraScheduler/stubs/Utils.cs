// Stand-in for the vendor's utility libraries, which are not available here: only the members
// this project calls, and an empty declaration for each namespace that its files import.
using System.Drawing;
using System.Reflection;

namespace DevExpress.Utils.Drawing {
	public class GraphicsCache {
		public GraphicsCache(Graphics graphics) {
			Graphics = graphics;
		}
		public Graphics Graphics { get; }
	}
}
namespace DevExpress.Utils.Controls {
	public static class ImageHelper {
		public static Bitmap CreateBitmapFromResources(string name, Assembly assembly) {
			// GDI+ reads the stream while the bitmap lives, so it stays open.
			return new Bitmap(assembly.GetManifestResourceStream(name));
		}
	}
}
namespace DevExpress.Utils.Paint { }
namespace DevExpress.Utils.Serializing { }
namespace DevExpress.XtraEditors { }
namespace DevExpress.XtraEditors.Drawing { }
namespace DevExpress.XtraScheduler.Implementations { }
