using System;
using System.Windows.Forms;
using System.Reflection;

namespace CustomExtensions
{
    /// <summary>
    /// Reflection is used because DataGridView exposes DoubleBuffered only as a protected property.
    /// </summary>
    public static class DataGridWiewExtension // class defining the dataview grid extension
    {
        /// <summary>
        /// This extension, currently disables compiler error where method cannot be accessed due to its protection 
        /// level. However some .NET versions, where method DoubleBuffer is declared as public should be checked
        /// when project is deployed.
        /// </summary>
        /// <param name="dgv">gridview iobject (called automatically)</param>
        /// <param name="setting">true - enables the double buffering, false - disables the double buffering</param>
        public static void DoubleBuffered(this DataGridView dgv, bool setting)
        {
            // GetType returns the runtime type, so a subclass of DataGridView is searched first
            // for the property.
            Type dgvType = dgv.GetType(); // type of datagrid view object - Get property of the class type object

            /// <summary>
            ///  PropertyInfo - Discovers the attributes of a property and provides access to property metadata
            ///  BindingFlags - Specifies flags that control binding and the way in which the search for members and types is
            ///     conducted by reflection.
            ///  reflection - process of a runtime type discovery that enable to find information about loaded types, and can be used to 
            ///  late bind and call methods properties and fields by name or by invoking dinamyc methods on a type that's determined at runtime
            /// </summary>
            PropertyInfo propertyInfo = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);

            /// <summary>
            /// SetValue() - sets property value of referenced object (dgv)
            /// obj.propertyInfo.SetValue(obj,value, index) 
            /// - obj cannot be null
            /// propertyInfo.SetValue(obj,value) if property is not indexed
            /// value - new property value
            /// obj - object whose property value will be set.
            /// </summary>

            propertyInfo.SetValue(dgv, setting, null); // dgv set value to value setting (true/false), property is not indexed
        }

    }
}
