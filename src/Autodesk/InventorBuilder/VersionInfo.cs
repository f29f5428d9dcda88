namespace Autodesk.InventorBuilder
{
    ///<summary> Version information for InventorBuilder</summary>
    internal static class VersionInfo
    {        
        ///<summary> four part version number:  major.minor.update.build</summary>
        public const string AssemblyVersion = "31.20.33400.0000";
        
        ///<summary> "Year" component of product version</summary>
        public const string ProductVersionYear = "2027";
        
        ///<summary> first digit of the "Version number" of the product</summary>
        public const string ProductVersionNumberMajor = "31";

        ///<summary> Common copyright string in Assembly attributes starting from 1996 </summary>
        public const string CopyRightFrom1996 = "Copyright © 1996-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 1997 </summary>
        public const string CopyRightFrom1997 = "Copyright © 1997-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 1998 </summary>
        public const string CopyRightFrom1998 = "Copyright © 1998-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 1999 </summary>
        public const string CopyRightFrom1999 = "Copyright © 1999-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2000 </summary>
        public const string CopyRightFrom2000 = "Copyright © 2000-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2001 </summary>
        public const string CopyRightFrom2001 = "Copyright © 2001-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2002 </summary>
        public const string CopyRightFrom2002 = "Copyright © 2002-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2003 </summary>
        public const string CopyRightFrom2003 = "Copyright © 2003-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2004 </summary>
        public const string CopyRightFrom2004 = "Copyright © 2004-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2005 </summary>
        public const string CopyRightFrom2005 = "Copyright © 2005-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2006 </summary>
        public const string CopyRightFrom2006 = "Copyright © 2006-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2007 </summary>
        public const string CopyRightFrom2007 = "Copyright © 2007-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2008 </summary>
        public const string CopyRightFrom2008 = "Copyright © 2008-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2009 </summary>
        public const string CopyRightFrom2009 = "Copyright © 2009-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2010 </summary>
        public const string CopyRightFrom2010 = "Copyright © 2010-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2011 </summary>
        public const string CopyRightFrom2011 = "Copyright © 2011-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2012 </summary>
        public const string CopyRightFrom2012 = "Copyright © 2012-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2013 </summary>
        public const string CopyRightFrom2013 = "Copyright © 2013-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2014 </summary>
        public const string CopyRightFrom2014 = "Copyright © 2014-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2015 </summary>
        public const string CopyRightFrom2015 = "Copyright © 2015-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2016 </summary>
        public const string CopyRightFrom2016 = "Copyright © 2016-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2017 </summary>
        public const string CopyRightFrom2017 = "Copyright © 2017-2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2018 </summary>
        public const string CopyRightFrom2018 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2019 </summary>
        public const string CopyRightFrom2019 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2020 </summary>
        public const string CopyRightFrom2020 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2021 </summary>
        public const string CopyRightFrom2021 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2022 </summary>
        public const string CopyRightFrom2022 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2023 </summary>
        public const string CopyRightFrom2023 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2024 </summary>
        public const string CopyRightFrom2024 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2025 </summary>
        public const string CopyRightFrom2025 = "Copyright © 2026 Autodesk, Inc.";

        ///<summary> Common copyright string in Assembly attributes starting from 2026 </summary>
        public const string CopyRightFrom2026 = "Copyright © 2026 Autodesk, Inc.";
    }
}
