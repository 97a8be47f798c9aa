using System.Diagnostics;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class ImageResources
{

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal ImageResources()
    {
    }
    /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
    internal static global::System.Resources.ResourceManager GetResourceManager()
    {
        if ((object.ReferenceEquals(resourceMan, null)))
        {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.bop(-1715479872), typeof(ImageResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    /// <summary>Returns the culture used for all resource lookups using this strongly typed resource class.</summary>
    internal static global::System.Globalization.CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    /// <summary>Overrides the current thread's CurrentUICulture property for all resource lookups using this strongly typed resource class.</summary>
    internal static void SetCulture(global::System.Globalization.CultureInfo value)
    {
        resourceCulture = value;
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage01()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715479896), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage02()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715479931), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage03()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480203), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage04()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480221), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage05()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480240), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage06()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480256), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage07()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480272), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage08()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480287), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage09()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480302), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage10()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480317), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage11()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480076), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage12()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480090), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage13()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480088), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage14()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480101), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage15()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480114), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage16()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480129), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage17()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480160), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage18()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480173), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage19()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480189), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage20()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480461), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage21()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480475), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage22()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480489), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage23()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480505), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage24()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480524), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage25()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480538), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage26()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480535), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage27()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480548), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage28()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480334), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage29()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480347), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage30()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480344), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage31()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480384), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage32()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480397), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage33()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480410), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage34()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480418), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage35()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715480434), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage36()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478687), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage37()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478694), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage38()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478708), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage39()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478722), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage40()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478763), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage41()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478781), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage42()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478543), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage43()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478556), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage44()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478569), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage45()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478568), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage46()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478582), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage47()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478597), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage48()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478612), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage49()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478627), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage50()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478642), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage51()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478927), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage52()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478940), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage53()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478955), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage54()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478970), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage55()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478979), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage56()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715479020), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage57()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715479033), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage58()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715479030), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage59()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478789), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

    /// <summary>Looks up a localized resource of type System.Drawing.Bitmap.</summary>
    internal static System.Drawing.Bitmap GetImage60()
    {
        object obj = GetResourceManager().GetObject(StringTable.bop(-1715478804), resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }

}
