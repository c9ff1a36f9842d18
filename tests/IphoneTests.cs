/*
 * Calls the iPhone wrappers and reads back from the native iphone library, through three exported
 * getters, what it last received, to check the arguments passed on.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

// iphone.cs against the native stand-in (stubs/iPhone/iphone.c, mapped from "__Internal" by Game.dll.config).
public class IphoneTests
{
	/// <summary>
	/// Each pointer leads to a C string, read with Marshal.PtrToStringAnsi.
	/// </summary>
	[DllImport("iphone")] static extern IntPtr iphoneLastAd();
	[DllImport("iphone")] static extern IntPtr iphoneLastIds();
	[DllImport("iphone")] static extern int iphoneLastLang();

	[Fact]
	public void WrappersPassTheLanguageAndIdsOn()
	{
		iPhone.Admob("ad-unit-1");
		Assert.Equal("ad-unit-1", Marshal.PtrToStringAnsi(iphoneLastAd()));
		// true comes through as language 1, and the ids are joined with commas.
		iPhone.MedalShop(true, new[] { "app1", "app2", "app3" });
		Assert.Equal(1, iphoneLastLang());
		Assert.Equal("app1,app2,app3", Marshal.PtrToStringAnsi(iphoneLastIds()));
		// false comes through as 0; a single id gets no comma.
		iPhone.MedalShop(false, new[] { "app4" });
		Assert.Equal(0, iphoneLastLang());
		Assert.Equal("app4", Marshal.PtrToStringAnsi(iphoneLastIds()));
	}
}
