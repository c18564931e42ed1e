/*
 * Holds BaseUpdate items and supplies a static comparison that fits Comparison<BaseUpdate>. It
 * orders updates by descending version, then descending platform, then ascending product name.
 */
using System;
using System.Collections.Generic;
using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
    //------------------------------------------------------------------------------------------------------------
	internal class BaseUpdateList : List<BaseUpdate>
	{
		public static int Compare(BaseUpdate x, BaseUpdate y)
		{
			// Version
			int diff = x.UpdateVersion.CompareTo(y.UpdateVersion);
			if (diff != 0)
				return -diff;

			// Platform
			diff = x.Platform.CompareTo(y.Platform);
			if (diff != 0)
				return -diff;

			// Product
			if (x.ProductName == null)
				return -1;
			if (y.ProductName == null)
				return 1;
			// A null product name on x sorts first, even when y's name is also null.
			return x.ProductName.CompareTo(y.ProductName);
		}
	}
}
