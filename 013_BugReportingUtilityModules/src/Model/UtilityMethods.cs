using BugReportingUtilityModules.Extensions;
using BugReportingUtilitySharedClasses.JSONDataContracts.Responses;
using NLog;
using System;
using System.IO.Compression;
using System.Threading;
using System.Windows;

namespace BugReportingUtilityModules.Model
{
	public static class UtilityMethods
	{
		private static NLog.Logger logger;

		static UtilityMethods()
		{
			logger = NLog.LogManager.GetCurrentClassLogger();
		}

		/// <summary>
		/// This code assumes you have already ensured that the condition for re-entering the dispose pattern
		/// is in place before invoking this method.
		/// </summary>
		public static void DisposeImplementation(bool disposing, ref bool isDisposed, Action actManaged, Action actCallBase, Action actUnmanaged = null)
		{
			if (isDisposed)
			{
				return;
			}

			isDisposed = true;

			if (disposing && actManaged != null)
			{
				actManaged.Invoke();
			}

			if (actUnmanaged != null)
			{
				actUnmanaged.Invoke();
			}

			if (actCallBase != null)
			{
				actCallBase.Invoke();
			}
		}

		/// <summary>
		/// [CRPT] is prepended on crash reports so they appear at the top of a TFS report list, also
		/// truncate string to 255.
		/// </summary>
		public static string AnnotateCrashTitle(string title, bool isCrashReport)
		{
			return (isCrashReport ? "[CRPT] " + title : title).TruncateToTwoFiftyFive();
		}

		public static void ConditionallyThrowOperationCanceledException(string actualDescription, CancellationToken cancellationToken)
		{
			if (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException($"Cancellation detected inside Retry: {actualDescription}", cancellationToken);
			}
		}

		/// <summary>
		/// Use this when the parameter Action of the method you call returns nothing.
		/// </summary>
		public static void RetryVoid(Action<CancellationToken> act, int maxRetries, int delay, string retryDescription = null, CancellationToken cancellationToken = default)
		{
			Retry(
				(ct) =>
				{
					act(ct);

					return false;
				}
				, maxRetries, delay, retryDescription, cancellationToken);
		}

		/// <summary>
		/// Use this when the parameter Func of the method you call returns a value.
		/// </summary>
		public static T Retry<T>(Func<CancellationToken, T> func, int maxRetries, int delay, string retryDescription = null, CancellationToken cancellationToken = default)
		{
			var result = default(T);

			var count = 0;
			bool forceFirstRun = true;
			bool requireRetry;

			var actualDescription = !string.IsNullOrEmpty(retryDescription) ? retryDescription : "Unknown";
			do
			{
				if (!forceFirstRun && !cancellationToken.IsCancellationRequested)
				{
					Thread.Sleep(delay);
				}

				requireRetry = false;

				try
				{
					if (forceFirstRun)
					{
						ConditionallyThrowOperationCanceledException(actualDescription, cancellationToken);
					}

					forceFirstRun = false;

					result = func(cancellationToken);

					if (result is ResponseBase responseBase)
					{
						// Throws if not appropriate status code
						BugReportingUtilitySharedClasses.JSONDataContracts.Extensions.EnsureSuccessStatusCode(responseBase.HttpStatusCode);
						logger.Info($"Processed: {actualDescription} successfully: {count}/{maxRetries} {responseBase.HttpStatusCode}({responseBase.ResponseText}).");
					}

					ConditionallyThrowOperationCanceledException(actualDescription, cancellationToken);
				}
				catch (OperationCanceledException)
				{
					logger.Info("Operation " + actualDescription + " cancelled.");
					throw;
				}
				catch (Exception ex)
				{
					// Catch this so we stay in the retry loop.
					requireRetry = true;
					if (count >= maxRetries)
					{
						logger.Info($"MaxRetriesReached: {actualDescription} Max Retries: {maxRetries} Exception: {ex}");
						throw;
					}
					logger.Info($"Retrying: {actualDescription} Retry: {count}/{maxRetries} Exception: {ex.Message}");
				}

				if (requireRetry == false)
				{
					var resultString = "(Unknown)";
					try
					{
						resultString = result.ToString();
					}
					catch
					{
					}

					logger.Info($"Successful Retry: {actualDescription} Max Retries: {count}/{maxRetries} Returning: {resultString}");
				}
			}
			while (requireRetry == true && ++count <= maxRetries);

			return result;
		}
	}
}
