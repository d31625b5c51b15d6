/*
 * Exposes classified cookies and cleans them, skipping those the exclusion filter matches.
 */
using CYCore;
using FilterLists;
using Data;

namespace CYDebris{
	public interface ICookieDebris{

    ClassifiedCookie[] Cookies { get; }
		
    CleanResults clean(FilterManager excludes);
		
    CleanResults clean (FilterManager excludes, int wipe_times);
	}
}
