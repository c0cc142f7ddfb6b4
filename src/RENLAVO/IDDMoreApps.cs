//▷使用方法 ：	▶ 'DDMoreApps.Open()

namespace RENLAVO {
	/// <summary>
	/// Has a single entry point that takes no arguments.
	/// </summary>
	public interface IDDMoreApps {
		void Open();
	}
}
