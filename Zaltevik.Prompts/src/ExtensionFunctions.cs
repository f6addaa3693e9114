using System;
using System.Linq;
using System.ComponentModel;
using System.Reflection;

namespace Zaltevik.Prompts
{
	/// <summary>
	/// Extensions to allow us to get the value of an enum description.
	/// </summary>
	public static class ExtensionFunctions
	{
		/// <summary>
		/// Gets the description for an enum.
		/// </summary>
		/// <param name="value">The enum value.</param>
		/// <returns>
		/// Value of the attribute as defined by the class that extends the enum.
		/// </returns>
		public static string GetDescription(this Enum value)
		{
			// Reads the DescriptionAttribute on the enum member's field, if one is declared.
			DescriptionAttribute attribute = value.GetType()
				.GetField(value.ToString())
				.GetCustomAttributes(typeof(DescriptionAttribute), false)
				.FirstOrDefault() as DescriptionAttribute;

			// Falls back to the member name, so an enum without a description still yields text.
			return attribute == null ? value.ToString() : attribute.Description;
		}
	}
}
