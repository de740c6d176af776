using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// <para>A callback registered with the native library under the CallbackIdentity of T's native struct
	/// (T itself, or the struct T wraps as an ICallWraper).</para>
	/// <para>GameCore.Update() dispatches it; it stays registered until disposed or replaced by another Callback of T.</para>
	/// </summary>
	public class Callback<T> : IDisposable where T : new()
	{
		public delegate void DispatchDelegate( T param );

		private static readonly Type _nativeType = NativeType();
		private static readonly uint _identity = ( (CallbackIdentityAttribute)Attribute.GetCustomAttribute( _nativeType, typeof( CallbackIdentityAttribute ) ) ).Identity;
		private static Callback<T> _registered;

		private DispatchDelegate _dispatch;
		private GameCore.NativeDispatch _native;

		public Callback( DispatchDelegate dispatch )
		{
			_dispatch = dispatch;
			_native = OnNative;
			_registered = this;
			NativeInterop.RegisterCallback( Marshal.GetFunctionPointerForDelegate( _native ), _identity );
		}

		public void Dispose()
		{
			if ( _registered == this )
			{
				_registered = null;
				NativeInterop.UnregisterCallback( _identity );
			}
		}

		private void OnNative( IntPtr data )
		{
			_dispatch( Read( data ) );
		}

		/// <summary>
		/// Marshals the native struct at <v>data</v> and hands it out as T.
		/// </summary>
		internal static T Read( IntPtr data )
		{
			object native = Marshal.PtrToStructure( data, _nativeType );
			if ( _nativeType == typeof( T ) )
			{
				return (T)native;
			}
			T wrapper = new T();
			typeof( ICallWraper<> ).MakeGenericType( _nativeType ).GetMethod( "Wrap" ).Invoke( wrapper, new object[] { native } );
			return wrapper;
		}

		private static Type NativeType()
		{
			foreach ( Type type in typeof( T ).GetInterfaces() )
			{
				if ( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( ICallWraper<> ) )
				{
					return type.GetGenericArguments()[0];
				}
			}
			return typeof( T );
		}
	}
}
