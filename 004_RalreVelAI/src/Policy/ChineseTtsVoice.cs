/*
 * Lists the selectable text-to-speech voices, grouped by language region and voice family, each
 * with a Chinese Description giving language, voice name, gender and a trailing number. No member
 * has an explicit value, so each integer value is its declaration position and not its name
 * suffix: Sherpa0 is 0, Sherpa2 is 1 and Sherpa1 is 4. Reordering or inserting members changes
 * these integers, so any integer kept outside the code would then select a different voice. The
 * text is available through DescriptionAttribute.
 */
using RalreVel.Core.Authorization;
using System.ComponentModel;

namespace RalreVel.AI.Policy
{
	public enum ChineseTtsVoice
	{
		#region InjectEnum

		#region 普通话（中国大陆）
		#region 英文名称：Sherpa
		#region 声音
		[Description("普通话（中国大陆） 喜佳（女性）-0")]	Sherpa0,
		[Description("普通话（中国大陆） 柔美（女性）-2")]	Sherpa2,
		[Description("普通话（中国大陆） 知性（男性）-4")]	Sherpa4,
		[Description("普通话（中国大陆） 知青（男性）-3")]	Sherpa3,
		[Description("普通话（中国大陆） 中青（男性）-1")]	Sherpa1,
		#endregion
		#endregion
		#region 英文名称：Aaishe
		#region 声音
		[Description("普通话（中国大陆） 爱莎（女性）-6")]	Aaishe6,
		[Description("普通话（中国大陆） 爱莎（女性）-14")]	Aaishe14,
		[Description("普通话（中国大陆） 爱莎（女性）-18")]	Aaishe18,
		[Description("普通话（中国大陆） 云健（男性）-10")]	Aaishe10,
		[Description("普通话（中国大陆） 爱莎（女性）-1")]	Aaishe1,
		[Description("普通话（中国大陆） 云健（男性）-15")]	Aaishe15,
		#endregion
		#endregion
		#region 英文名称：Fanchen
		#region 声音
		[Description("普通话（中国大陆） 云阳（男性）-10")]	Fanchen10,
		[Description("普通话（中国大陆） 云阳（男性）-110")]	Fanchen110,
		[Description("普通话（中国大陆） 云夏（女性）-6")]	Fanchen6,
		[Description("普通话（中国大陆） 云阳（男性）-15")]	Fanchen15,
		[Description("普通话（中国大陆） 喜佳（女性）-2")]	Fanchen2,
		[Description("普通话（中国大陆） 喜佳（女性）-14")]	Fanchen14,
		[Description("普通话（中国大陆） 喜佳（女性）-20")]	Fanchen20,
		[Description("普通话（中国大陆） 喜佳（女性）-36")]	Fanchen36,
		#endregion
		#endregion
		#endregion

		#region 粤语（香港）
		#region 英文名称：Melo
		#region 声音
		[Description("粤语（香港） 梅隆 （女性）-0")]	Melo,
		#endregion
		#endregion
		#endregion

		#region EN-US
		#region Eula
		#region Sound
		[Description("普通话（中国大陆） 神精女（女性）-0")]	Eula,
		[Description("普通话（中国大陆） 小神精女（女性）-27")]	Theresa,
		#endregion
		#endregion
		#endregion

		#endregion
	}
}
