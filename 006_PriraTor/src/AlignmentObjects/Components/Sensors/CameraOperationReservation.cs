using System;
using PriraTor.AlignmentObjects.DataInterface;

namespace PriraTor.AlignmentObjects.Components.Sensors
{
	/// <summary>
	/// Represents an acquired right to run one camera-owning operation at a time.
	/// Dispose this object when the operation completes to release the reservation.
	/// </summary>
	public sealed class CameraOperationReservation : IDisposable
	{
		private DataCaptureController controller;
		private readonly long reservationId;

		internal CameraOperationReservation(DataCaptureController controller, long reservationId, CameraOperationKind operationKind)
		{
			this.controller = controller ?? throw new ArgumentNullException(nameof(controller));
			this.reservationId = reservationId;
			OperationKind = operationKind;
		}

		public CameraOperationKind OperationKind { get; }

		internal bool IsOwner(DataCaptureController reservationController, long activeReservationId)
		{
			return ReferenceEquals(controller, reservationController) && reservationId == activeReservationId;
		}

		/// <summary>
		/// Releases the camera-operation reservation exactly once. Later disposal calls are ignored.
		/// </summary>
		public void Dispose()
		{
			var ownerController = System.Threading.Interlocked.Exchange(ref controller, null);
			ownerController?.ReleaseCameraOperation(reservationId);
		}
	}
}
