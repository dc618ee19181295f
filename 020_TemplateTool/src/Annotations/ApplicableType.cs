/*
 * Flag values for the kinds of node a setting applies to; each value is a distinct power of two,
 * so kinds can be combined with bitwise OR.
 */
using System;
using System.Xml.Serialization;
using TemplateTool.FormDesigner;
using TalroTor.EhrBank.VirtualEhrApi;
using OpenEhr.V1.Its.Xml.RM;

namespace TemplateTool.Annotations
{
   [Serializable,Flags]
   public enum ApplicableType
   {
      Composition=1,
      Section=2,
      /// <summary>
      /// A combined mask such as Entry | Cluster equals 4 + 16 = 20.
      /// </summary>
      Entry=4,
      ItemStructure=8,
      Cluster=16,
      Element=32
   }
}
