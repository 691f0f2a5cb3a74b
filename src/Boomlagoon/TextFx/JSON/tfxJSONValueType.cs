/*
 * Lists the kinds of value a JSON node can hold.
 */
namespace Boomlagoon.TextFx.JSON
{
	public enum tfxJSONValueType
	{
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	};
}
