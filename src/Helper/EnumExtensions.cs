/*
 * Reads the name given by the Display attribute on an enum member, for showing enum values as
 * text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Ixbenix.Helper
{
   public static class EnumExtensions
   {
      public static string GetDisplayName(this Enum enumValue)
      {
         // A value without that attribute, or one naming no single member, fails here.
         return enumValue.GetType()
             .GetMember(enumValue.ToString())
             .First()
             .GetCustomAttribute<DisplayAttribute>()
             .GetName();
      }
   }
}
