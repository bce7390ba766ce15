// Stand-in for the Play Games plugin's native video layer. The native capture-capabilities
// response is a block of unmanaged memory: an Int32 status, then a pointer to the capabilities.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper {
	public static class CommonErrorStatus {
		/// <summary>Positive values are valid, negative ones errors.</summary>
		public enum ResponseStatus {
			Valid = 1,
			ValidButStale = 2,
			ErrorInternal = -1,
			ErrorTimeout = -2
		}
	}

	public static class VideoManager {
		public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self) { Marshal.FreeHGlobal(self.Handle); }

		public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self) =>
			(CommonErrorStatus.ResponseStatus)Marshal.ReadInt32(self.Handle);

		public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self) => Marshal.ReadIntPtr(self.Handle, IntPtr.Size);
	}
}

namespace GooglePlayGames.Native.PInvoke {
	/// <summary>Keeps a native pointer; Dispose hands it to CallDispose once.</summary>
	public abstract class BaseReferenceHolder : IDisposable {
		IntPtr mSelf;
		bool mDisposed;

		protected BaseReferenceHolder(IntPtr pointer) { mSelf = pointer; }

		protected abstract void CallDispose(HandleRef selfPointer);

		public HandleRef SelfPtr() => new HandleRef(this, mSelf);

		public void Dispose() {
			if (!mDisposed) {
				mDisposed = true;
				CallDispose(SelfPtr());
			}
		}
	}

	/// <summary>The capabilities belong to the response that holds them, which frees them.</summary>
	public class NativeVideoCapabilities : BaseReferenceHolder {
		NativeVideoCapabilities(IntPtr pointer) : base(pointer) {
		}

		protected override void CallDispose(HandleRef selfPointer) {
		}

		public static NativeVideoCapabilities FromPointer(IntPtr pointer) => pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(pointer);
	}
}
