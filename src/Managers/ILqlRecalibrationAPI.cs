/*
 * Declares an optional recalibration capability that is checked through
 * HasLiquidLensRecalibrationAPI. A run starts from an acquisition recipe and is stopped on
 * request, and results or errors arrive by events. Temporary corrections are set and then saved or
 * cancelled, and a permanent table can be queried and cleared.
 */
using BaseInterfaces;
using Managers.LiquidLensRecalibration;
using System;

namespace Managers
{
	internal interface ILqlRecalibrationAPI
	{
		bool HasLiquidLensRecalibrationAPI { get; }

		event Action<LiquidLensRecalibrationResult> LiquidLensRecalibrationResult;
		event Action LiquidLensRecalibrationError;

		LiquidLensRecalibrationRoi GetLqlRecalibrationRoi();

		void StartLqlRecalibration(IImageAcquisitionRecipeBase recipe);
		void StopLqlRecalibration();
		void SetTemporaryLqlCorrection(int currentCorrection);

		bool IsPermanentLqlCorrectionTablePresent();
		void ClearPermanentLqlCorrectionTable();
		void SaveTemporaryLqlCorrectionTable();
		void CancelTemporaryLqlCorrectionTable();

		LiquidLensCorrectionInfo GetLiquidLensCorrectionInfo();
	}
}
