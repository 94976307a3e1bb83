using System.Windows.Forms;
using BaseLib;

namespace JalvoDex.Tool
{
	///处理结果
	public enum SynthesisResult
	{
		/// <summary>
		/// Again means the step should be processed again, as opposed to Fail.
		/// </summary>
		Success,//成功
		Fail,//失败
		Again//需要重新处理
	}

}
