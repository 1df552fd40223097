// Stand-in for the maker's framework (PengeSoft.Data), which can't be had: rebuilt from what the
// project's files call. Marker attributes; nothing reads them back.
using System;

namespace PengeSoft.Data
{
    /// <summary>Marks a property that is stored as an XML attribute.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XmlAttribAttribute : Attribute
    {
    }

    /// <summary>Marks a run-time back-link that a JSON serialiser skips.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NoJsonSerialAttribute : Attribute
    {
    }
}
