/*
 * Drives COM objects through late binding: it creates an object from a ProgID, reads sub-objects
 * and property values, sets properties and calls methods, all by name through Type.InvokeMember.
 * Every failure is passed to LibMsg.InvokingErr with the member name and a message number, and
 * that call's return value becomes the method's result.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Selmetra.Calibration.Metcal.Fsc
{
    public class LibCom
    {
        // Static Functions

        public static bool AppLoad(ref object obj, string cmd)
        {
            bool result = false;
            Type comType = null;

            obj = null;
            try
            {
                // GetTypeFromProgID returns null for an unregistered ProgID, so CreateInstance
                // then throws and the catch handles it.
                comType = Type.GetTypeFromProgID(cmd);
                obj = Activator.CreateInstance(comType);
                result = true;
            }
            catch (Exception ex) 
            { result = LibMsg.InvokingErr(ex, cmd, 14140); }

            return result;
        }

        public static bool SubAppLoad(ref object subObj, object parentObj,
            string name, ArrayList paramList, ParameterModifier modifier)
        {
            bool result = false;
            try
            {
                // InvokeMember takes an array of modifiers. The single ParameterModifier flags
                // which entries of paramList are passed by reference.
                ParameterModifier[] modifierParam = 
                { modifier };

                subObj = parentObj.GetType().InvokeMember(
                    name, BindingFlags.GetProperty, null,
                    parentObj, paramList.ToArray(), modifierParam, 
                    null, null);
                result = true;
            }
            catch (Exception ex) 
            { result = LibMsg.InvokingErr(ex, name, 14140); }

            return result;
        }

        /// <summary>
        /// InvokeMember writes values returned through by-reference arguments back into the
        /// elements of paramList.
        /// </summary>
        public static bool MethRun(ref object retValue,
            ref object[] paramList, ParameterModifier modifier,
            string name, LibObj refObj)
        {
            bool result = false;
            try
            {
                ParameterModifier[] modifierParam = 
                { modifier };

                retValue = refObj.obj.GetType().InvokeMember(
                    name, BindingFlags.InvokeMethod, null,
                    refObj.obj, paramList, modifierParam, null, null);

                result = true;
            }
            catch (Exception ex) 
            { result = LibMsg.InvokingErr(ex, name, 14141); }

            return result;
        }

        public static bool PropRun(ref object retObj, LibFsc.EPropType getOrSet,
            string name, ArrayList param, LibObj libObj)
        {
            bool result = false;
            // Any getOrSet value other than PROP_GET or PROP_SET leaves result false.
            switch (getOrSet) 
            {
                case LibFsc.EPropType.PROP_GET:
                    result = GetProperty(ref retObj, libObj.obj, name, param);
                    break;
                case LibFsc.EPropType.PROP_SET:
                    result = SetProperty(libObj.obj, name, param);
                    break;
            }

            return result;
        }

        private static bool SetProperty(object obj, string name, ArrayList param)
        {
            try
            {
                // With SetProperty, the last element of param is the value assigned, and any
                // earlier elements are passed as arguments of the property.
                obj.GetType().InvokeMember(name, BindingFlags.SetProperty,
                    null, obj, param.ToArray());

                return true;
            }
            catch (Exception ex) 
            { return LibMsg.InvokingErr(ex, name, 14142); }
        }

        private static bool GetProperty(ref object val,  object obj, 
            string name, ArrayList param)
        {
            try
            {
                val = obj.GetType().InvokeMember(name,
                    BindingFlags.GetProperty,
                    null, obj, param.ToArray());

                return true;
            }
            catch (Exception ex)
            { return LibMsg.InvokingErr(ex, name, 14143); }
        }
    }
}
