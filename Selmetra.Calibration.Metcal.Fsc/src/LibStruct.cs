/*
 * Describes a named structure as an ordered list of NodeMember entries together with a type and a
 * held object. Field names containing '*' become by-reference members, and copies built from a
 * definition take over its type and object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selmetra.Calibration.Metcal.Fsc
{
    public class LibStruct
    {
        public string name;
        public string cmd;
        public Type type;
        public List<NodeMember> members;
        public Object obj;

        public LibStruct()
        { }

        /// <summary>
        /// Example: fields {"*val", "n"} give member "val" with ByRef true at Position 0, and "n"
        /// at Position 1. Every member is typed "System.String".
        /// </summary>
        public LibStruct(string structName, Type structType, string[] fields)
        {
            name = structName;
            type = structType;
            members = new List<NodeMember>();
            int i = 0;
            foreach (string field in fields)
            {
                NodeMember memberObj = new NodeMember();
                // Every asterisk is removed wherever it appears, so "a*b" becomes "ab".
                memberObj.Name = field.Replace("*", "").Trim();
                if (field.Contains("*"))
                    memberObj.ByRef = true;
                memberObj.Position = i;
                memberObj.DataTypeName = "System.String";
                members.Add(memberObj);
                i++;
            }
        }
        public LibStruct(string objName, LibStruct structDef)
        {
            name = objName;
            type = structDef.type;
            // The copy gets its own list, so adding or removing members leaves structDef's list
            // unchanged.
            members = new List<NodeMember>(structDef.members.ToArray());
            obj = new object();
            obj = structDef.obj;
        }
        /// <summary>
        /// Builds an array as numbered, empty members.
        /// </summary>
        public LibStruct(string objName, int size)
        {
            name = objName;
            type = Type.GetType ("System.Array");
            members = new List<NodeMember>(size);
            for (int i = 0; i < size; i++)
            {
                NodeMember memberObj = new NodeMember();
                memberObj.Position = i;
                members.Add(memberObj);
            }
        }
        /// <summary>
        /// Assigns to the given structObj, which need not be the instance the method is called on.
        /// </summary>
        public void UpdObj(ref LibStruct structObj, Object value)
        {
            structObj.obj = value;
        }
    }
}
