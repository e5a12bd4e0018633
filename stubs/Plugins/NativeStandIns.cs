// Stand-in for the app's native plugins linked as "__Internal" on iOS: maps that name in the game
// assembly to libpostline.so (built from stubs/native, copied beside the program).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

public static class NativeStandIns
{
	private static bool registered;

	// Once per process (the runtime allows one resolver per assembly).
	public static void Register(Assembly gameAssembly)
	{
		if (registered) return;
		registered = true;
		NativeLibrary.SetDllImportResolver(gameAssembly, (name, assembly, path) =>
			name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libpostline.so")) : IntPtr.Zero);
	}
}
