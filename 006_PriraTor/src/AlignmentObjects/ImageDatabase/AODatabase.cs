/*
 * Keeps timestamped groups of sensor images in a sorted in-memory index and stores them in a
 * LiteDB file through a background writer task. AddBitmapInfo fills the index. AddEntryToQueue
 * splits one timestamp's images into chunk rows of at most 8 MiB and queues them. RunWriterLoop
 * drains the queue in batches and moves on to a numbered follow-on file once the configured size
 * limit is reached. Load reverses this, regrouping rows by GroupId and joining chunks again by
 * BitmapId. Code that opens the file outside the writer first stops the writer and takes a
 * per-path semaphore, while CreateCompositeView and ExportToImage turn stored bytes back into
 * bitmaps.
 */
using devDept.Geometry;
using Cognex.VisionPro;
using Cognex.VisionPro.Blob;
using Cognex.VisionPro.Caliper;
using PriraTor.EVRARIACommon.Events;
using PriraTor.AlignmentObjects;
using PriraTor.AlignmentObjects.AlignmentComponentResults;
using PriraTor.AlignmentObjects.DataInterface;
using PriraTor.AlignmentObjects.HelperClasses;
using PriraTor.Properties;
using LiteDB;
using ScanPackHelper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PriraTor.AlignmentObjects.AlignmentComponentResults.BitmapInfo;

namespace PriraTor.AlignmentObjects.ImageDatabase
{
	/// <summary>
	/// Owns the index, the queue and the writer task. Dispose drains the queue before it stops the
	/// writer for good.
	/// </summary>
	public class AODatabase : IDisposable
	{
		/// <summary>
		/// Backing field for DbFilePath. The writer loop and the disk checks read DbFilePath each
		/// time they need it, so a rotation redirects them without restarting anything.
		/// </summary>
		private string _dbFilePath;
		public string DbFilePath
		{
			get => _dbFilePath;
			// Raises DatabasePathChanged only when the path really changes. The constructors also
			// assign through here, but no handler can be attached to the event before a
			// constructor returns.
			private set
			{
				if (_dbFilePath == value)
					return;

				_dbFilePath = value;
				OnDatabasePathChanged(_dbFilePath);
			}
		}
		/// <summary>
		/// Keyed by capture time, so key order is chronological. Each list holds one entry per
		/// image added for that time, and one sensor may appear in it more than once.
		/// </summary>
		public SortedDictionary<DateTime, List<SensorBitmapInfo>> ImageGroupsByTime { get; private set; }
		public string SourceJobName { get; private set; }
		public string SourceJobPath { get; private set; }
		public string SourceGroupName { get; private set; }
		public string SourceAoName { get; private set; }
		public DateTime? CreatedTime { get; private set; }
		/// <summary>
		/// Browsing cursor written by NextEntry and PreviousEntry and reset to default by
		/// RotateDatabase.
		/// </summary>
		public DateTime currDateTime;

		/// <summary>
		/// Lets Load run only once per instance; a Load that throws leaves it false.
		/// </summary>
		[NonSerialized] private bool _hasLoaded = false;
		/// <summary>
		/// Set after the first disk-full warning from AddBitmapInfo and never reset, so that
		/// warning appears once per instance.
		/// </summary>
		[NonSerialized] private bool _alreadyWarnedDiskFull = false;
		#region Background Writer

		// ---- Background writer infrastructure ----
		private BlockingCollection<ImageGroupEntry> _queue = new BlockingCollection<ImageGroupEntry>(new ConcurrentQueue<ImageGroupEntry>());
		/// <summary>
		/// Null whenever no writer is running. StartBackgroundWriter and both stop methods set or
		/// clear it together with _writerTask.
		/// </summary>
		private CancellationTokenSource _cts;
		private Task _writerTask;
		/// <summary>
		/// Serializes StartBackgroundWriter so two callers cannot both launch a writer task.
		/// </summary>
		private readonly object _writerSync = new object();
		private readonly object _indexSync = new object(); // guards adds to ImageGroupsByTime against its swap in RotateDatabase
		/// <summary>
		/// A partial batch is written once this much time has passed since the last time-based
		/// write.
		/// </summary>
		private readonly TimeSpan _flushInterval = TimeSpan.FromSeconds(0.5);
		/// <summary>
		/// A batch that reaches 16 rows is written at once, without waiting for the interval.
		/// </summary>
		private readonly int _batchSize = 16;
		/// <summary>
		/// 8 MiB, or 8,388,608 bytes. A bitmap larger than this is stored as several rows that
		/// share one BitmapId.
		/// </summary>
		private const int MaxBitmapChunkBytes = 8 * 1024 * 1024;
		#endregion

		#region Constructors
		/// <summary>
		/// Checks that the path has a directory part and creates that directory, but does not open
		/// or create the database file. When startWriter is false, the first AddEntryToQueue starts
		/// the writer instead.
		/// </summary>
		public AODatabase(string dbFilePath, bool startWriter = false)
		{
			if (string.IsNullOrWhiteSpace(dbFilePath))
				throw new ArgumentException(Resources.AODatabase_invalidDatabasePath, nameof(dbFilePath));

			// Ensure directory exists
			string dir = Path.GetDirectoryName(dbFilePath);
			// A bare file name such as a.db has no directory part and is rejected here.
			if (string.IsNullOrWhiteSpace(dir))
				throw new ArgumentException(Resources.AODatabase_invalidDatabasePath, nameof(dbFilePath));

			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			this.DbFilePath = dbFilePath;
			ImageGroupsByTime = new SortedDictionary<DateTime, List<SensorBitmapInfo>>();

			// Load() is left to the caller
			if (startWriter)
				StartBackgroundWriter();
		}
		public AODatabase()
		{
			// The path is not validated here, and its directory is not created.
			this.DbFilePath = $"{HelperMethods.GetAccessibleFolder()}\\ImageDatabases\\default.db";
			ImageGroupsByTime = new SortedDictionary<DateTime, List<SensorBitmapInfo>>();
		}
		#endregion

		#region Load
		/// <summary>
		/// Rebuilds the index from the file. The writer is stopped first so this method can get the
		/// file to itself, and it is restarted at the end. If an exception escapes on the way, the
		/// writer stays stopped and a later Load may try again.
		/// </summary>
		public void Load()
		{
			if (_hasLoaded)
				return;

			// Ensure no writer is starting/running while we open and read
			StopBackgroundWriter();

			// Reset in-memory index
			ImageGroupsByTime.Clear();

			// --- Basic path validation ---
			if (string.IsNullOrWhiteSpace(DbFilePath))
				throw new InvalidOperationException("Cannot load database: DbFilePath is null or empty.");

			string dir = Path.GetDirectoryName(DbFilePath);
			if (string.IsNullOrWhiteSpace(dir))
				throw new InvalidOperationException($"Invalid database path: '{DbFilePath}' has no directory component.");

			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			// Unlike the constructor, Load needs an existing file and does not let LiteDB create
			// an empty one.
			if (!File.Exists(DbFilePath))
				throw new FileNotFoundException($"Database file not found: {DbFilePath}");

			// Fast in-use probe
			if (!TryProbeExclusiveAccess(DbFilePath, out var probeErr))
				throw new FileLoadException($"Database file may be in use: {DbFilePath}");

			// The per-path semaphore makes ReadMetadata and metadata writes on the same path in
			// this process wait until reading ends. The bounded wait gives handles closed just
			// after the probe time to go away.
			using (AcquirePathLease(DbFilePath))
			{
				WaitForExclusiveAccess(DbFilePath, TimeSpan.FromSeconds(3));

				using (var db = new LiteDatabase(DbFilePath))
				{
					// Use the existing header type
					var col = db.GetCollection<ImageGroupEntry>("entries", BsonAutoId.ObjectId);
					col.EnsureIndex(x => x.GroupId); // BsonAutoId is ObjectId, so use GroupId

					// Each LiteDB row is one queued chunk. Before exposing data to the app, merge rows that
					// share a high-level GroupId back into one SensorBitmapInfo, then merge chunk rows that
					// share a BitmapId back into one full bitmap buffer.
					var allRows = col.FindAll();
					// GroupBy keeps the order in which each GroupId first appears among the rows.
					var grouped = allRows.GroupBy(entry => entry.GroupId);

					foreach (var set in grouped)
					{
						// Every row of one group is queued with the same timestamp, so the first
						// row's value stands for the whole group.
						var ts = set.First().Timestamp;
						var sensorInfos = new List<SensorBitmapInfo>();
						// Chunks of one bitmap sit in separate rows, so all records of the group
						// are gathered before they are joined.
						foreach (var rec in ReassembleBitmapRecords(set.SelectMany(entry => entry.Bitmaps ?? Enumerable.Empty<BitmapRecord>()), DbFilePath))
						{
							var bytes = rec.BitmapBytes;
							int w = rec.Width;
							int h = rec.Height;

							// A row without a stored transform gets the default struct, with all
							// twelve components zero.
							var tf = rec.Transform != null ? rec.Transform.ToStruct() : default;
							BitmapInfo bitmapInfo = new BitmapInfo(bytes, w, h, tf);

							// Only positive physical sizes are applied. Missing or non-positive
							// values leave whatever BitmapInfo sets by default.
							if (rec.PhysicalWidthMm.HasValue && rec.PhysicalWidthMm.Value > 0)
								bitmapInfo.PhysicalWidthMm = rec.PhysicalWidthMm.Value;

							if (rec.PhysicalHeightMm.HasValue && rec.PhysicalHeightMm.Value > 0)
								bitmapInfo.PhysicalHeightMm = rec.PhysicalHeightMm.Value;

							var sensorBitmapInfo = new SensorBitmapInfo(bitmapInfo, rec.SensorGUID);
							sensorInfos.Add(sensorBitmapInfo);
						}

						// If two groups carry the same timestamp, the group enumerated later
						// replaces the earlier list.
						ImageGroupsByTime[ts] = sensorInfos;
					}

					// Source metadata is read over the same open connection, and its own failures
					// are swallowed inside the call.
					LoadSourceJobMetadata(db);
				}

			}
			// Start the writer again after loading
			StartBackgroundWriter();

			_hasLoaded = true;
		}
		#endregion

		/// <summary>
		/// Reads summary data without creating an instance or touching any index. The two blocks
		/// swallow their failures separately, so a file missing metadata still reports its entries,
		/// and the other way round. EntryCount counts stored rows, one per queued chunk: a
		/// timestamp with two 3 MiB sensor images counts as 2.
		/// </summary>
		public static DatabaseMetadataInfo ReadMetadata(string dbFilePath)
		{
			if (string.IsNullOrWhiteSpace(dbFilePath))
				throw new ArgumentException(Resources.AODatabase_invalidDatabasePath, nameof(dbFilePath));

			if (!File.Exists(dbFilePath))
				throw new FileNotFoundException($"Database file not found: {dbFilePath}");

			string jobName = string.Empty;
			string groupName = string.Empty;
			string aoName = string.Empty;
			DateTime? createdTime = null;
			DateTime? firstEntryTime = null;
			DateTime? lastEntryTime = null;
			int entryCount = 0;

			using (AcquirePathLease(dbFilePath))
			{
				WaitForExclusiveAccess(dbFilePath, TimeSpan.FromSeconds(3));

				using (var db = OpenWithRetry(dbFilePath))
				{
					try
					{
						var metaCol = db.GetCollection<MetadataEntry>("metadata", BsonAutoId.ObjectId);
						metaCol.EnsureIndex(x => x.Key, unique: true);
						// A missing key comes back as an empty string, not null.
						jobName = metaCol.FindOne(x => x.Key == MetadataKeys.SourceJobName)?.Value ?? string.Empty;
						groupName = metaCol.FindOne(x => x.Key == MetadataKeys.SourceGroupName)?.Value ?? string.Empty;
						aoName = metaCol.FindOne(x => x.Key == MetadataKeys.SourceAoName)?.Value ?? string.Empty;
						createdTime = ParseCreatedTime(metaCol.FindOne(x => x.Key == MetadataKeys.CreatedTime)?.Value);
					}
					catch
					{
						// Older databases may not have metadata. Treat that as empty metadata.
					}

					try
					{
						var entryTimes = db.GetCollection<ImageGroupEntry>("entries", BsonAutoId.ObjectId)
							.FindAll()
							.Select(e => e.Timestamp)
							.ToList();

						entryCount = entryTimes.Count;
						if (entryCount > 0)
						{
							// Min and Max run only when rows exist. For an empty collection both
							// times stay null.
							firstEntryTime = entryTimes.Min();
							lastEntryTime = entryTimes.Max();
						}
					}
					catch
					{
						// Metadata should still be readable when an old/corrupt collection is missing.
					}
				}
			}

			return new DatabaseMetadataInfo(dbFilePath, jobName, groupName, aoName, createdTime, firstEntryTime, lastEntryTime, entryCount);
		}

		#region Database Methods
		/// <summary>
		/// Trims the in-memory index only; rows already written to the file stay there. Each call
		/// removes at most the single earliest key, and a limit of zero or less turns the method
		/// off. With a limit of 3 and 5 entries, one call leaves 4.
		/// </summary>
		public void DeleteOldestIfFull(int numberOfEntries)
		{
			if (numberOfEntries > 0)
			{
				if (ImageGroupsByTime.Count > numberOfEntries)
				{
					DateTime oldestTime = ImageGroupsByTime.Keys.First();
					ImageGroupsByTime.Remove(oldestTime);
				}
			}
		}
		/// <summary>
		/// Walks the sorted keys up to position ind, so the cost grows with the index. Index 0 is
		/// the earliest time.
		/// </summary>
		public DateTime GetEntryByIndex(int ind)
		{
			if (ind < 0 || ind >= ImageGroupsByTime.Count)
				throw new ArgumentOutOfRangeException(nameof(ind), ind, $"Index {ind} is out of range. Valid range is 0..{ImageGroupsByTime.Count - 1}.");

			return ImageGroupsByTime.Keys.ElementAt(ind);
		}
		/// <summary>
		/// Wraps around. With keys a, b and c, NextEntry(c) gives a, and an unknown time also gives
		/// a. The result is stored in currDateTime. An empty index returns the argument and leaves
		/// currDateTime unchanged.
		/// </summary>
		public DateTime NextEntry(DateTime currentEntry)
		{
			var keys = ImageGroupsByTime?.Keys?.ToList();
			if (keys == null || keys.Count == 0)
				return currentEntry;

			int index = keys.IndexOf(currentEntry);
			if (index == -1 || index + 1 >= keys.Count)
				currDateTime = keys[0];
			else
				currDateTime = keys[index + 1];
			
			return currDateTime;
		}
		/// <summary>
		/// Mirror of NextEntry. PreviousEntry(a) gives c, and so does an unknown time, because
		/// IndexOf returns -1 and passes the &lt;= 0 test.
		/// </summary>
		public DateTime PreviousEntry(DateTime currentEntry)
		{
			var keys = ImageGroupsByTime?.Keys?.ToList();
			if (keys == null || keys.Count == 0)
				return currentEntry;

			int index = keys.IndexOf(currentEntry);
			if (index <= 0)
				currDateTime = keys[keys.Count - 1];
			else
				currDateTime = keys[index - 1];
			
			return currDateTime;
		}
		/// <summary>
		/// Adds one image to the in-memory group for the given time. Nothing reaches the file until
		/// AddEntryToQueue is called for that time. When the disk guard reports Full for the
		/// database path, the image is not stored and false is returned.
		/// </summary>
		public bool AddBitmapInfo(DateTime currDateTime, Guid sensorGuid, BitmapInfo bitmapInfo)
		{
			// Stop adding to database if disk if full
			DiskSpaceGuard.DiskStatus diskStatus = DiskSpaceGuard.CanWrite(DbFilePath);
			if (diskStatus == DiskSpaceGuard.DiskStatus.Full)
			{
				if (!_alreadyWarnedDiskFull)
					_alreadyWarnedDiskFull = WarnUser(diskStatus, DbFilePath);
				return false;
			}

			var sensorBitmapInfo = new SensorBitmapInfo(bitmapInfo, sensorGuid);

			// The lock keeps this add from going into the old dictionary while RotateDatabase
			// builds its replacement, which would drop the image from the new index.
			lock (_indexSync)
			{
				if (ImageGroupsByTime.ContainsKey(currDateTime))
					ImageGroupsByTime[currDateTime].Add(sensorBitmapInfo);
				else
					ImageGroupsByTime[currDateTime] = new List<SensorBitmapInfo> { sensorBitmapInfo };
			}

			return true;
		}
		/// <summary>
		/// Returns a new list, so callers can add or remove items without changing the index. The
		/// SensorBitmapInfo objects in it are shared with the index.
		/// </summary>
		public List<SensorBitmapInfo> GetImagesAt(DateTime timestamp)
		{
			if (ImageGroupsByTime == null || ImageGroupsByTime.Count == 0)
				return new List<SensorBitmapInfo>();      // empty database

			// SortedDictionary<DateTime, List<SensorBitmapInfo>>
			if (ImageGroupsByTime.TryGetValue(timestamp, out var list) && list != null)
				return new List<SensorBitmapInfo>(list);  // return copy for safety

			return new List<SensorBitmapInfo>();          // no entries at this timestamp

		}

		/// <summary>
		/// Distinct drops repeated GUIDs, so a sensor with several images at this time is listed
		/// once.
		/// </summary>
		public List<Guid> GetSensorGuidsAt(DateTime timestamp)
		{
			if (ImageGroupsByTime == null || ImageGroupsByTime.Count == 0)
				return new List<Guid>();      // empty database

			// SortedDictionary<DateTime, List<SensorBitmapInfo>>
			if (!ImageGroupsByTime.TryGetValue(timestamp, out var list) || list == null)
				return new List<Guid>();          // no entries at this timestamp

			
			return list
					.Select(s => s.SensorGUID)
					.Distinct()
					.ToList();

		}
		/// <summary>
		/// Returns the live key collection, not a copy, so later adds show up in it. After a
		/// rotation it still belongs to the old dictionary. ExportToImage copies it into a list
		/// before iterating.
		/// </summary>
		public IEnumerable<DateTime> GetTimestamps()
		{
			if (ImageGroupsByTime == null || ImageGroupsByTime.Count == 0)
				return Enumerable.Empty<DateTime>();

			return ImageGroupsByTime.Keys;
		}
		/// <summary>
		/// Keeps the current group and AO names and changes only the job name and path.
		/// </summary>
		public void SetSourceJobInfo(string jobName, string jobPath)
		{
			SetSourceJobInfo(jobName, jobPath, SourceGroupName, SourceAoName);
		}
		/// <summary>
		/// Nulls become empty strings before the comparison, so passing null where an empty value
		/// is stored counts as no change, and nothing is written. Any change is written to the
		/// file's metadata at once, which stops the writer for the length of the write.
		/// </summary>
		public void SetSourceJobInfo(string jobName, string jobPath, string groupName, string aoName)
		{
			string normalizedJobName = jobName ?? string.Empty;
			string normalizedJobPath = jobPath ?? string.Empty;
			string normalizedGroupName = groupName ?? string.Empty;
			string normalizedAoName = aoName ?? string.Empty;

			if (string.Equals(SourceJobName, normalizedJobName, StringComparison.Ordinal) &&
				string.Equals(SourceJobPath, normalizedJobPath, StringComparison.Ordinal) &&
				string.Equals(SourceGroupName, normalizedGroupName, StringComparison.Ordinal) &&
				string.Equals(SourceAoName, normalizedAoName, StringComparison.Ordinal))
				return;

			SourceJobName = normalizedJobName;
			SourceJobPath = normalizedJobPath;
			SourceGroupName = normalizedGroupName;
			SourceAoName = normalizedAoName;
			TryPersistSourceJobMetadata();
		}
		/// <summary>
		/// Drains the queue first so that queued rows reach the file. After a running writer has
		/// drained, the second call finds no task and returns at once.
		/// </summary>
		public void Dispose()
		{
			FlushAndStopBackgroundWriter();
			StopBackgroundWriter(true);
		}
		/// <summary>
		/// Turns one timestamp's in-memory group into rows for the writer. All rows share one new
		/// GroupId, so Load can regroup them and rotation never splits them. Each bitmap gets its
		/// own BitmapId and is cut into ceil(length / 8 MiB) chunks, at least one. For example, 20
		/// MiB gives 3 chunks of 8, 8 and 4 MiB at offsets 0, 8 MiB and 16 MiB.
		/// </summary>
		public void AddEntryToQueue(DateTime timestamp)
		{

			// An unknown, null or empty group is logged, and nothing is queued.
			if (!ImageGroupsByTime.TryGetValue(timestamp, out var bitmapsList) || bitmapsList == null || bitmapsList.Count == 0)
			{
				AlignmentObject.RaiseLogWarningAsync(string.Format(Resources.AOImageDatabaseQueueGroupEmpty, timestamp, DbFilePath));
				return;
			}

			// Ensure the background writer has been started before we attempt to enqueue.
			// A writer that was stopped permanently (queue completed) no longer accepts entries.
			if (_writerTask == null && _cts == null && _queue.IsAddingCompleted)
			{
				// This state follows Dispose or FlushAndStopBackgroundWriter: the queue is
				// completed and no task exists. Entries are refused here rather than letting
				// StartBackgroundWriter put a new queue in place.
				AlignmentObject.RaiseLogWarningAsync(string.Format(Resources.AOImageDatabaseQueueWriterDisposed, timestamp, DbFilePath));
				return;
			}
			// Does nothing when a writer is already running. This is how a writer that the
			// constructor did not start gets started.
			StartBackgroundWriter();

			Guid groupId = Guid.NewGuid(); // One group for this timestamp
			int queuedRecordCount = 0;
			int expectedRecordCount = 0;
			long totalBytes = 0;

			foreach (var sbi in bitmapsList)
			{
				BitmapInfo bitmapInfo = sbi.BitmapInfo;
				var bytes = bitmapInfo.BitmapByteArray ?? Array.Empty<byte>();
				// A null or empty byte array still yields one chunk of length zero, so every
				// bitmap leaves at least one row.
				int chunkCount = Math.Max(1, (int)Math.Ceiling(bytes.Length / (double)MaxBitmapChunkBytes));
				Guid bitmapId = Guid.NewGuid();
				expectedRecordCount += chunkCount;
				totalBytes += bytes.Length;

				for (int chunkIndex = 0; chunkIndex < chunkCount; chunkIndex++)
				{
					// Checked for each chunk, so completion by another thread stops queuing
					// partway through a bitmap. The shortfall then shows in the partial-queue
					// warning below.
					if (_queue.IsAddingCompleted)
						break; // no more adds allowed
					int offset = chunkIndex * MaxBitmapChunkBytes;
					int chunkLength = Math.Min(MaxBitmapChunkBytes, bytes.Length - offset);
					byte[] chunk;
					// A bitmap that fits in one chunk reuses its array instead of copying it. The
					// last chunk of a split bitmap is shorter, for example 4 MiB out of 20.
					if (offset == 0 && chunkLength == bytes.Length)
					{
						chunk = bytes;
					}
					else
					{
						chunk = new byte[chunkLength];
						Buffer.BlockCopy(bytes, offset, chunk, 0, chunkLength);
					}

					var bitmapRecord = new BitmapRecord
					{
						BitmapBytes = chunk,
						Width = bitmapInfo.Width,
						Height = bitmapInfo.Height,
						Transform = new Xform3dSerializable(bitmapInfo.Transform),
						SensorGUID = sbi.SensorGUID,
						BitmapId = bitmapId,
						ChunkIndex = chunkIndex,
						ChunkCount = chunkCount
					};
					// Only positive sizes are stored. Other values stay null, which Load treats as
					// not set.
					if (bitmapInfo.PhysicalWidthMm > 0)
						bitmapRecord.PhysicalWidthMm = bitmapInfo.PhysicalWidthMm;
					if (bitmapInfo.PhysicalHeightMm > 0)
						bitmapRecord.PhysicalHeightMm = bitmapInfo.PhysicalHeightMm;
					// Construct the image group entry
					var imageGroupEntry = new ImageGroupEntry
					{
						Timestamp = timestamp,
						GroupId = groupId,
						Bitmaps = new List<BitmapRecord> { bitmapRecord }
					};
					try
					{
						_queue.Add(imageGroupEntry);
						queuedRecordCount++;
					}
					catch (InvalidOperationException)
					{
						break; // writer is dead, stop trying
					}
				}

			}
			// Success means the number of rows queued equals the number of rows planned across all
			// bitmaps of the group.
			if (queuedRecordCount == expectedRecordCount)
				AlignmentObject.RaiseLogInfoAsync(string.Format(Resources.AOImageDatabaseRecordsQueued, bitmapsList.Count, totalBytes, queuedRecordCount, DbFilePath));
			else
                AlignmentObject.RaiseLogWarningAsync(string.Format(Resources.AOImageDatabaseRecordsPartiallyQueued, queuedRecordCount, expectedRecordCount, DbFilePath));

		}
		#endregion

		#region Background Writer Methods
		/// <summary>
		/// Runs on the pool thread started by StartBackgroundWriter. Any failure ends this writer
		/// and is only logged. Rows still in the queue stay there until StartBackgroundWriter, for
		/// example from the next AddEntryToQueue, starts a new writer.
		/// </summary>
		private void WriterLoop(CancellationToken ct)
		{
			try
			{
				RunWriterLoop(ct);
			}
			catch (OperationCanceledException)
			{
				AlignmentObject.RaiseLogInfoAsync(string.Format(Resources.AOImageDatabaseWriterCancelled, DbFilePath));
			}
			catch (Exception ex)
			{
				AlignmentObject.RaiseLogWarningAsync(string.Format(Resources.AOImageDatabaseWriteFailed, DbFilePath, ex.GetType().Name, ex.Message));
			}
		}

		/// <summary>
		/// The outer loop opens the current file and the inner loop feeds it. Leaving the inner
		/// loop either switches to the next file, after which the outer loop repeats with the new
		/// DbFilePath, or ends the writer. Rows are written in batches of up to 16 or every half
		/// second, and the size limit is checked after each write.
		/// </summary>
		private void RunWriterLoop(CancellationToken ct)
		{
			// DbFilePath is read fresh on each outer iteration so database
			// rotation takes effect without recreating the writer.
			List<ImageGroupEntry> batch = new List<ImageGroupEntry>(_batchSize);
			// GroupId of the last row taken. A change in it marks a group boundary, the only place
			// where a rotation may happen.
			Guid currentGroupId = Guid.Empty;
			DateTime lastTimestamp = default(DateTime); // timestamp of the last entry taken into a batch

			while (true)
			{
				// The writer leaves here only after a cancel, once the queue is completed and
				// nothing is pending.
				if (ct.IsCancellationRequested && _queue.IsCompleted && batch.Count == 0)
					break;

				// Opened once per pass, so after RotateDatabase the next pass writes to the new
				// path. LiteDB creates the file if it does not exist.
				using (var db = new LiteDatabase(DbFilePath))
				{
					var col = db.GetCollection<ImageGroupEntry>("entries", BsonAutoId.ObjectId);
					col.EnsureIndex(x => x.GroupId);

					DateTime nextFlush = DateTime.UtcNow + _flushInterval;
					bool dataAlreadySaved = false;          // true when rotation conditions are met but database already has data
					bool rotationConditionsReached = false; // true once size rotation has been requested
					bool warnedDiskWarning = false;
					bool warnedDiskFull = false;
					bool cancelled = false;
					DiskSpaceGuard.DiskStatus status = DiskSpaceGuard.DiskStatus.None;

					// Runs until the queue is completed and empty and the batch has been written.
					// TryTake waits up to 250 ms, so time-based writes still happen when no rows
					// arrive, and it throws once ct is cancelled.
					while (!_queue.IsCompleted || batch.Count > 0)
					{
						try
						{
							if (_queue.TryTake(out var e, 250, ct))
							{
								// The disk guard is asked for each row. While it reports Full,
								// rows taken from the queue are not added to the batch and are
								// dropped.
								status = DiskSpaceGuard.CanWrite(DbFilePath);
								if (status != DiskSpaceGuard.DiskStatus.Full)
								{
									// Rotates only when the limit was reached earlier and this row
									// starts a new group, so all chunks of one timestamp stay in
									// one file.
									if (rotationConditionsReached && currentGroupId != Guid.Empty && e.GroupId != currentGroupId)
									{
										// Rotation goes to a brand-new file, so the boundary item
										// must not inherit the old file's disk guard status.
										if (batch.Count > 0)
											Flush(col, batch);

										// lastTimestamp is the time of the finished group's last
										// row. Groups newer than it stay in the new in-memory
										// index.
										RotateDatabase(lastTimestamp);
										// Continue processing with a fresh item/batch for the
										// next image group in the new database.
										batch.Add(e);
										currentGroupId = e.GroupId;
										lastTimestamp = e.Timestamp;
										dataAlreadySaved = true;
										// dataAlreadySaved stops the end-of-pass write from
										// putting the boundary row into the old file. The next
										// pass writes that row into the new file.
										break;
									}
									batch.Add(e);
									currentGroupId = e.GroupId;
									lastTimestamp = e.Timestamp;
									if (batch.Count >= _batchSize)
									{
										Flush(col, batch);
										// The |= keeps the flag set once the limit has been seen
										// during this pass.
										rotationConditionsReached |= IsDatabaseSizeLimitReached();
									}
								}
								
								// Each warning level is raised at most once per pass. The flags
								// start fresh whenever a pass opens a file.
								if (status == DiskSpaceGuard.DiskStatus.Warning && !warnedDiskWarning)
									warnedDiskWarning = WarnUser(status, DbFilePath, warnedDiskWarning, warnedDiskFull);
								else if (status == DiskSpaceGuard.DiskStatus.Full && !warnedDiskFull)
									warnedDiskFull = WarnUser(status, DbFilePath, warnedDiskWarning, warnedDiskFull);
							}
							// Time-based flush
							if (DateTime.UtcNow >= nextFlush && batch.Count > 0)
							{
								// A partial batch is written once the interval has passed. While
								// the disk is Full the batch is kept, unless the queue is
								// completed, in which case the batch is discarded.
								status = DiskSpaceGuard.CanWrite(DbFilePath);
								if (status != DiskSpaceGuard.DiskStatus.Full)
								{
									Flush(col, batch);
									nextFlush = DateTime.UtcNow + _flushInterval;
									rotationConditionsReached |= IsDatabaseSizeLimitReached();
								}
								else if (_queue.IsCompleted)
									batch.Clear(); // no more entries will arrive and the disk has no room left
								
								if (status == DiskSpaceGuard.DiskStatus.Warning && !warnedDiskWarning)
									warnedDiskWarning = WarnUser(status, DbFilePath, warnedDiskWarning, warnedDiskFull);
								else if (status == DiskSpaceGuard.DiskStatus.Full && !warnedDiskFull)
									warnedDiskFull = WarnUser(status, DbFilePath, warnedDiskWarning, warnedDiskFull);
							}
						}
						catch (OperationCanceledException)
						{
							// A cancel, for example from StopBackgroundWriter, leaves the inner
							// loop. The leftover batch is still written below before the writer
							// ends.
							cancelled = true;
							break;
						}
					}

					// On exit of the inner loop, write the leftover batch and, once the queue
					// is completed, rotate if the size limit has been reached.
					if (!dataAlreadySaved && batch.Count > 0)
					{
						// Writes what is left after the queue completed or a cancel. After that
						// last write, a reached size limit moves DbFilePath to the next file. The
						// following pass then opens the new path and exits at once.
						status = DiskSpaceGuard.CanWrite(DbFilePath);
						if (status != DiskSpaceGuard.DiskStatus.Full)
						{
							Flush(col, batch);
							if (_queue.IsCompleted)
							{
								if (rotationConditionsReached || IsDatabaseSizeLimitReached())
								{
									RotateDatabase(lastTimestamp);
									dataAlreadySaved = true;
								}
							}
						}

						if (status == DiskSpaceGuard.DiskStatus.Warning && !warnedDiskWarning)
							warnedDiskWarning = WarnUser(status, DbFilePath, warnedDiskWarning, warnedDiskFull);
						else if (status == DiskSpaceGuard.DiskStatus.Full && !warnedDiskFull)
							warnedDiskFull = WarnUser(status, DbFilePath, warnedDiskWarning, warnedDiskFull);
					}


					// A rotation pass skips this exit so that the outer loop opens the new file.
					// Otherwise a completed, empty queue ends the writer.
					if (!dataAlreadySaved && _queue.IsCompleted && batch.Count == 0)
						break; // graceful shutdown with no pending data

					if (cancelled)
						break; // flush whatever accumulated before cancel, then exit
				}
			}
		}

		/// <summary>
		/// Returns at once while a writer is running. The token source of a finished task is
		/// disposed. A completed queue is replaced by a new empty one, because a completed
		/// BlockingCollection accepts no more adds.
		/// </summary>
		public void StartBackgroundWriter()
		{
			lock (_writerSync)
			{
				if (_writerTask != null && !_writerTask.IsCompleted)
					return;  // already running

				// Clean up any stale references
				if (_writerTask != null)
				{
					_writerTask = null;
					_cts?.Dispose();
					_cts = null;
				}

				// Ensure queue is not completed
				if (_queue.IsAddingCompleted)
					_queue = new BlockingCollection<ImageGroupEntry>(new ConcurrentQueue<ImageGroupEntry>());

				_cts = new CancellationTokenSource();
				_writerTask = Task.Run(() => WriterLoop(_cts.Token));
			}
		}

		/// <summary>
		/// Cancels the writer and waits at most 2 seconds. A normal stop leaves the queue open, so
		/// rows queued in the meantime are picked up by the next writer. A permanent stop also
		/// completes the queue, and AddEntryToQueue then refuses entries. The references are
		/// cleared after the wait whether or not the task has finished.
		/// </summary>
		public void StopBackgroundWriter(bool permanent = false)
		{
			if (_writerTask == null)
				return;

			if (permanent)
				_queue.CompleteAdding();

			_cts?.Cancel();

			// Wait briefly for writer to exit
			try
			{
				_writerTask.Wait(TimeSpan.FromSeconds(2));
			}
			catch { /* ignore */ }
			finally
			{
				_writerTask = null;
				_cts?.Dispose();
				_cts = null;
			}
		}

		/// <summary>
		/// Completes the queue and waits without limit while the writer writes everything queued,
		/// instead of cancelling it. Exceptions from the wait are ignored. A later
		/// StartBackgroundWriter creates a fresh queue.
		/// </summary>
		public void FlushAndStopBackgroundWriter()
		{
			if (_writerTask == null)
				return;

			_queue.CompleteAdding();

			try
			{
				_writerTask.Wait();
			}
			catch
			{
				/* ignore */
			}

			_writerTask = null;
			_cts?.Dispose();
			_cts = null;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Retries IO and LiteDB exceptions with doubling delays. With the defaults it sleeps 50,
		/// 100 and 200 ms after attempts 1 to 3. An exception on attempt 4 no longer passes the
		/// filters and reaches the caller.
		/// </summary>
		private static LiteDatabase OpenWithRetry(string path, int maxAttempts = 4, int initialDelayMs = 50)
		{
			int delay = initialDelayMs;
			for (int attempt = 1; attempt <= maxAttempts; attempt++)
			{
				try
				{
					return new LiteDatabase(path);
				}
				catch (IOException) when (attempt < maxAttempts)
				{
					Thread.Sleep(delay);
					delay *= 2;
				}
				catch (LiteException) when (attempt < maxAttempts)
				{
					// Transient lock issues sometimes surface as Litedb exceptions
					Thread.Sleep(delay);
					delay *= 2;
				}
			}
			// Final attempt (let exception bubble up if it still fails)
			return new LiteDatabase(path);
		}

		/// <summary>
		/// Inserts the rows one by one into the open collection, then clears the batch so the
		/// caller can reuse the same list. The log counts are taken before clearing, and an empty
		/// batch still logs zero.
		/// </summary>
		private void Flush(ILiteCollection<ImageGroupEntry> col, List<ImageGroupEntry> batch)
		{
			int batchCount = batch.Sum(entry => entry.Bitmaps?.Count ?? 0);
			long totalBytes = batch.Where(entry => entry.Bitmaps != null).SelectMany(entry => entry.Bitmaps).Sum(record => record.BitmapBytes?.Length ?? 0);

			foreach (var doc in batch)
				col.Insert(doc);

			if (batch.Count > 0)
				batch.Clear();

			AlignmentObject.RaiseLogInfoAsync(string.Format(Resources.AOImageDatabaseRecordsWritten, totalBytes, batchCount, DbFilePath));
		}

		/// <summary>
		/// A lazy iterator. The input is first copied into a list so that chunks can be found
		/// across all rows of a group. A ChunkCount of 0 or 1 means a whole bitmap, which passes
		/// through unchanged. For a split bitmap, the first chunk seen triggers the join, and the
		/// HashSet skips later chunks with the same BitmapId.
		/// </summary>
		private static IEnumerable<BitmapRecord> ReassembleBitmapRecords(IEnumerable<BitmapRecord> records, string dbFilePath)
		{
			var materializedRecords = records.Where(candidate => candidate != null).ToList();
			var emittedBitmapIds = new HashSet<Guid>();

			foreach (var record in materializedRecords)
			{
				if (record.ChunkCount <= 1)
				{
					yield return record;
					continue;
				}

				if (!emittedBitmapIds.Add(record.BitmapId))
					continue;

				var chunks = materializedRecords
					.Where(candidate => candidate.ChunkCount > 1 && candidate.BitmapId == record.BitmapId)
					.OrderBy(candidate => candidate.ChunkIndex)
					.ToList();

				int expectedCount = chunks[0].ChunkCount;
				// The set must be complete and numbered exactly 0..n-1. Chunks 0, 1 and 3 of 4
				// fail the count test, and a duplicated index fails the position test. An empty
				// BitmapId is also refused. A refused bitmap is logged and left out.
				bool isSequential = record.BitmapId != Guid.Empty &&
									chunks.Count == expectedCount &&
									chunks.Select((chunk, index) => chunk.ChunkIndex == index).All(inOrder => inOrder);
				if (!isSequential)
				{
					AlignmentObject.RaiseLogWarningAsync(string.Format(Resources.AOImageDatabaseIncompleteChunkedImage, dbFilePath));
					continue;
				}

				long totalLength = chunks.Sum(chunk => chunk.BitmapBytes?.Length ?? 0);
				// Summing in long catches totals above int.MaxValue, which a single byte array
				// cannot hold.
				if (totalLength > int.MaxValue)
				{
					AlignmentObject.RaiseLogWarningAsync(string.Format(Resources.AOImageDatabaseImageTooLarge, int.MaxValue, dbFilePath));
					continue;
				}

				var combinedBytes = new byte[(int)totalLength];
				int offset = 0;
				foreach (var chunk in chunks)
				{
					var chunkBytes = chunk.BitmapBytes ?? Array.Empty<byte>();
					Buffer.BlockCopy(chunkBytes, 0, combinedBytes, offset, chunkBytes.Length);
					offset += chunkBytes.Length;
				}

				// The first chunk is reused as the joined record, so it keeps width, height,
				// transform and sensor, and it is then marked as a single chunk.
				var complete = chunks[0];
				complete.BitmapBytes = combinedBytes;
				complete.ChunkIndex = 0;
				complete.ChunkCount = 1;
				yield return complete;
			}
		}

		/// <summary>
		/// Builds the semaphore key: the full path without trailing separators, so relative and
		/// absolute spellings of one file share a lock. s_pathLocks also ignores case. A path that
		/// cannot be resolved is returned unchanged.
		/// </summary>
		private static string NormalizePath(string p)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(p)) return p;
				p = Path.GetFullPath(p);
				return p.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			}
			catch
			{
				return p;
			}
		}

		// One SemaphoreSlim per path (process-wide).
		private static readonly ConcurrentDictionary<string, SemaphoreSlim> s_pathLocks
			= new ConcurrentDictionary<string, SemaphoreSlim>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Releases the semaphore when disposed. AcquirePathLease hands it out with the semaphore
		/// already taken.
		/// </summary>
		private sealed class PathLease : IDisposable
		{
			private readonly SemaphoreSlim _sem;
			public PathLease(SemaphoreSlim sem) => _sem = sem;
			public void Dispose() => _sem.Release();
		}

		/// <summary>
		/// Fast, non-destructive probe: returns false if another handle has the file exclusively open.
		/// </summary>
		private static bool TryProbeExclusiveAccess(string path, out Exception error)
		{
			error = null;
			try
			{
				// FileShare.None fails if any other handle is open on the file, including one in
				// this process. The stream is closed again at once.
				using (var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				error = ex;
				return false;
			}
		}

		/// <summary>
		/// Bounded wait until exclusive access is possible or timeout expires.
		/// </summary>
		private static void WaitForExclusiveAccess(string path, TimeSpan timeout)
		{
			// Polls every 50 ms, about 60 tries for 3 seconds. When time runs out it returns
			// without an error, and callers go on to open the file anyway.
			var sw = Stopwatch.StartNew();
			while (sw.Elapsed < timeout)
			{
				if (TryProbeExclusiveAccess(path, out _))
					return;

				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Blocks without a timeout until the path's semaphore, with a count of 1, is free. One
		/// semaphore is created per normalized path and kept for the life of the process.
		/// </summary>
		private static IDisposable AcquirePathLease(string path)
		{
			var key = NormalizePath(path);
			var sem = s_pathLocks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
			sem.Wait();
			return new PathLease(sem);
		}

		/// <summary>
		/// Draws every image of one timestamp onto a 1440×1080 white canvas at its stored
		/// transform, scaled to fit. Each image's four corners are first mapped through its
		/// transform to find the joint bounding box. One placement matrix then moves that box to
		/// the origin, scales it and centers it. An unknown time or no decodable image gives the
		/// blank canvas, and the returned bitmap belongs to the caller.
		/// </summary>
		public System.Drawing.Bitmap CreateCompositeView(System.DateTime currDateTime)
	{
		// Output canvas
		const int BigW = 1440;
		const int BigH = 1080;

		var dest = new System.Drawing.Bitmap(BigW, BigH, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
		using (var g = System.Drawing.Graphics.FromImage(dest))
		{
			g.Clear(System.Drawing.Color.White);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None; // crisp edges
			g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
			g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

			// 1) Collect images for timestamp
			if (!this.ImageGroupsByTime.TryGetValue(currDateTime, out var bitmapsList) || bitmapsList == null || bitmapsList.Count == 0)
			{
				return dest; // white canvas
			}

			// 2) Decode + gather transforms
			var decoded = new System.Collections.Generic.List<DecodedItem>(bitmapsList.Count);
			for (int i = 0; i < bitmapsList.Count; i++)
			{
				var sbi = bitmapsList[i];
				var bi = sbi.BitmapInfo;
				if (bi == null || bi.BitmapByteArray == null || bi.BitmapByteArray.Length == 0) continue;

				// Decoded bitmaps are disposed after drawing, in the finally block below.
				var bmp = bi.GetGrayscaleBitmap();
				if (bmp == null) continue;

				decoded.Add(new DecodedItem { Index = i, Sbi = sbi, Bmp = bmp, Tf = bi.Transform });
			}
			if (decoded.Count == 0) return dest;

			// 3) Compute overall bounds of transformed rectangles
			float minX = float.PositiveInfinity, minY = float.PositiveInfinity;
			float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity;

			foreach (var d in decoded)
			{
				var tf = d.Tf;
				int w = d.Bmp.Width, h = d.Bmp.Height;

				var pts = new[]
				{
					new System.Drawing.PointF(0,0),
					new System.Drawing.PointF(w,0),
					new System.Drawing.PointF(0,h),
					new System.Drawing.PointF(w,h),
				};

				// Matrix(m11, m12, m21, m22, dx, dy) maps a point to x' = Xx·x + Yx·y + Dx and y'
				// = Xy·x + Yy·y + Dy. Only the 2D part of the 3D transform is used.
				using (var m = new System.Drawing.Drawing2D.Matrix(tf.Xx, tf.Xy, tf.Yx, tf.Yy, tf.Dx, tf.Dy))
					m.TransformPoints(pts);

				float localMinX = pts.Min(p => p.X);
				float localMaxX = pts.Max(p => p.X);
				float localMinY = pts.Min(p => p.Y);
				float localMaxY = pts.Max(p => p.Y);

				if (localMinX < minX) minX = localMinX;
				if (localMinY < minY) minY = localMinY;
				if (localMaxX > maxX) maxX = localMaxX;
				if (localMaxY > maxY) maxY = localMaxY;
			}

			// Overall size (guard against degenerates)
			float worldW = Math.Max(0.001f, maxX - minX);
			float worldH = Math.Max(0.001f, maxY - minY);

			// 4) Compute uniform scale + centering so everything fits on the canvas
			float scaleX = BigW / worldW;
			float scaleY = BigH / worldH;

			// Uniform fit + small padding (2.5%)
			float uniform = 0.95f * Math.Min(scaleX, scaleY);

			// Center inside the canvas
			float scaledW = uniform * worldW;
			float scaledH = uniform * worldH;
			float tx = (BigW - scaledW) * 0.5f;
			float ty = (BigH - scaledH) * 0.5f;

			// Final placement matrix:
			// 1) Translate by (-minX, -minY)  to start at (0,0)
			// 2) Scale uniformly
			// 3) Translate to center on canvas
			// Order of appends: Append in the order you want them applied to the point
			using (var placement = new System.Drawing.Drawing2D.Matrix())
			{
				placement.Translate(-minX, -minY, System.Drawing.Drawing2D.MatrixOrder.Append);
				placement.Scale(uniform, uniform, System.Drawing.Drawing2D.MatrixOrder.Append);
				placement.Translate(tx, ty, System.Drawing.Drawing2D.MatrixOrder.Append);

				// 5) Draw EACH image once with (local Xform * placement)
				try
				{
					foreach (var d in decoded)
					{
						var tf = d.Tf;
						var bmp = d.Bmp;

						// Per-image matrix from the stored transform:
						using (var local = new System.Drawing.Drawing2D.Matrix(tf.Xx, tf.Xy, tf.Yx, tf.Yy, tf.Dx, tf.Dy))
						{
							// Combine: local followed by placement (local first, then global)
							local.Multiply(placement, System.Drawing.Drawing2D.MatrixOrder.Append);

							// g still has an identity transform here, so prepending local makes
							// local the whole transform. Save and Restore put the identity back
							// for the next image.
							var state = g.Save();
							try
							{
								// NOTE: Prepend here because we already pre-combined 'local' with 'placement'
								g.MultiplyTransform(local, System.Drawing.Drawing2D.MatrixOrder.Prepend);
								// Drawn in the image's own pixel coordinates; the transform alone
								// places and scales it.
								g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
										   new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
										   System.Drawing.GraphicsUnit.Pixel);
							}
							finally { g.Restore(state); }
						}
					}
				}
				finally
				{
					foreach (var d in decoded) d.Bmp?.Dispose();
				}
			}
		}

		return dest;
	}
	/// <summary>
	/// Pairs a decoded bitmap with its transform between the bounds pass and the drawing pass of
	/// CreateCompositeView.
	/// </summary>
	private sealed class DecodedItem
	{
		public int Index;
		public SensorBitmapInfo Sbi;
		public System.Drawing.Bitmap Bmp;
		public ScanPackHelper.Xform_3d_type Tf;
	}

	/// <summary>
	/// Writes each stored image to &lt;path&gt;/&lt;name&gt;/&lt;timestamp&gt;/&lt;sensor
	/// prefix&gt;&lt;N&gt;.&lt;ext&gt;, where N is the 1-based position in that timestamp's list,
	/// so skipped empty entries leave gaps in the numbers. A failure for one timestamp or image
	/// shows a message box, and the export continues. Accepted types are bmp, png, jpg and jpeg, in
	/// any case and with surrounding spaces.
	/// </summary>
	public void ExportToImage(string path, string name, string filetype)
	{
		if (string.IsNullOrWhiteSpace(path))
			throw new ArgumentException(Resources.AODatabase_invalidDatabasePath, nameof(path));

		if (string.IsNullOrWhiteSpace(name))
			throw new ArgumentException(Resources.AODatabase_invalidName, nameof(name));

		if (string.IsNullOrWhiteSpace(filetype))
			throw new ArgumentException(Resources.AODatabase_invalidImageExtension, nameof(filetype));

		// Normalize extension and map to ImageFormat
		System.Drawing.Imaging.ImageFormat imageFormat;
		string ext; // e.g. "png", "jpg", "bmp"

		switch (filetype.Trim().ToLowerInvariant())
		{
			case "bmp":
				imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
				ext = "bmp";
				break;

			case "png":
				imageFormat = System.Drawing.Imaging.ImageFormat.Png;
				ext = "png";
				break;

			case "jpg":
			case "jpeg":
				imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
				ext = "jpg";
				break;

			default:
				throw new ArgumentOutOfRangeException(nameof(filetype), Resources.AODatabase_invalidImageExtension);
		}

		// Export to: <path>/<name>/<timestamp>/<Sensor N>.<ext>
		var rootDir = Path.Combine(path, SanitizeFileName(name));
		Directory.CreateDirectory(rootDir);

		// Get all timestamps (snapshot)
		var allTimes = new List<DateTime>(GetTimestamps());
		if (allTimes.Count == 0)
			return;

		foreach (DateTime ts in allTimes)
		{
			// Folder names come from a format string in the resources, so two times that format
			// the same way share one folder.
			string tsDir = Path.Combine(rootDir, ts.ToString(Resources.AODatabase_dateTime_y_f));
			Directory.CreateDirectory(tsDir);

			List<SensorBitmapInfo> sensorImages;
			try
			{
				sensorImages = GetImagesAt(ts); // List<SensorBitmapInfo>
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.AODatabase_exportFailedFor + ts.ToString(), Resources.AODatabase_dbExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				continue;
			}

			if (sensorImages is null || sensorImages.Count == 0)
				continue;

			// Iterate by index to preserve ordering/sensor numbering
			for (int i = 0; i < sensorImages.Count; i++)
			{
				var sbi = sensorImages[i];
				var bi = sbi?.BitmapInfo;

				if (bi?.BitmapByteArray is null || bi.BitmapByteArray.Length == 0)
					continue;

				// Name per sensor, numbered from 1
				string outPath = Path.Combine(tsDir, Resources.AODatabase_exportFileNameSensor + string.Format("{0}.{1}", i + 1, ext));

				try
				{
					using (var bmp = DecodeBitmapSmart(bi.BitmapByteArray, bi.Width, bi.Height))
					{
						if (bmp is null)
							continue;

						// If exporting JPEG and the source is indexed or has alpha, flatten to 24bpp
						if (imageFormat.Guid == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
						{
							// JPEG stores neither a palette nor alpha, so indexed and 32-bit
							// sources are redrawn onto a 24-bit bitmap of the same size before
							// saving. The continue skips the direct save, and the using blocks
							// still dispose both bitmaps.
							if (bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed ||
								bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb ||
								bmp.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppPArgb)
							{
								using (var flattened = new System.Drawing.Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb))
								using (var g = System.Drawing.Graphics.FromImage(flattened))
								{
									g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
									g.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, flattened.Width, flattened.Height));
									flattened.Save(outPath, imageFormat);
								}
								continue;
							}
						}

						// Save directly for PNG/BMP or for 24bpp sources
						bmp.Save(outPath, imageFormat);
					}
				}
				catch (Exception)
				{
					MessageBox.Show(Resources.AODatabase_exportFailedFor + ts.ToString() + ", " + Resources.AODatabase_image + (i + 1).ToString(), Resources.AODatabase_dbExportTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					continue;
				}
			}
		}
	}

	/// <summary>
	/// Replaces each character listed by Path.GetInvalidFileNameChars with '_' and trims
	/// surrounding spaces, so a/b becomes a_b.
	/// </summary>
	private static string SanitizeFileName(string name)
	{
		foreach (var c in Path.GetInvalidFileNameChars())
			name = name.Replace(c, '_');

		return name.Trim();
	}

	/// <summary>
	/// Decode stored camera bytes into a Bitmap, supporting both raw and container (BMP/PNG/JPG/GIF/TIFF) formats.
	/// Grayscale bytes are wrapped in an 8bpp indexed bitmap with a 256-entry grayscale palette.
	/// </summary>
	private static System.Drawing.Bitmap DecodeBitmapSmart(byte[] bytes, int width, int height)
	{
		// Returns the bytes that follow the header, or null when nothing follows it.
		byte[] StripHeader(byte[] src, int headerBytes)
		{
			if (headerBytes <= 0) return src;
			if (src == null) return null;
			if (src.Length <= headerBytes) return null; // nothing after header
			var tmp = new byte[src.Length - headerBytes];
			Buffer.BlockCopy(src, headerBytes, tmp, 0, tmp.Length);
			return tmp;
		}

		try
		{
			if (bytes == null || bytes.Length == 0) return null;
			if (width <= 0 || height <= 0) return null; // we rely on BitmapInfo

			// The format is chosen by byte count alone, tested in the order below, and the first
			// match wins. The order matters for tiny images: for 4×6, or 24 pixels, a 48-byte
			// buffer matches the 8-bit-with-header case before the 2-bytes-per-pixel case.
			int n = bytes.Length;
			int raw_w_h = width * height;

			//---------------------------------------------
			// 1) RAW 8-bit gray (w*h), legacy MIL/GD: NO HEADER
			//---------------------------------------------
			if (n == raw_w_h)
			{
				// An 8bpp indexed bitmap needs an explicit gray palette. Bitmap.Palette returns a
				// copy, so the palette is read, changed and assigned back.
				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
				var pal = bmp.Palette;
				for (int i = 0; i < 256; i++) pal.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
				bmp.Palette = pal;

				CopyRawToBitmap(bytes, bmp, bytesPerPixel: 1);
				return bmp;
			}

			//---------------------------------------------
			// 2) RAW 8-bit gray with EVRARIA 24-byte HEADER (sf recorded bytes containing .db3)
			//---------------------------------------------
			if (n == raw_w_h + 24)
			{
				byte[] stripped = StripHeader(bytes, 24);
				if (stripped == null || stripped.Length != raw_w_h) return null;

				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
				var pal = bmp.Palette;
				for (int i = 0; i < 256; i++) pal.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
				bmp.Palette = pal;

				CopyRawToBitmap(stripped, bmp, bytesPerPixel: 1);
				return bmp;
			}

			//---------------------------------------------
			// 3) Packed BGR555 without header: 2 bytes per pixel (little-endian)
			//---------------------------------------------
			if (n == raw_w_h * 2)
			{
				var gray = new byte[raw_w_h];
				for (int i = 0; i < raw_w_h; i++)
				{
					byte b0 = bytes[2 * i + 0]; // LSB
					byte b1 = bytes[2 * i + 1]; // MSB
					// Little-endian 16-bit value whose high byte becomes the 8-bit gray. For
					// example, bytes 0x34 and 0x12 give 0x1234 and gray 0x12.
					int pix16 = (b0 | (b1 << 8));

					// IMPORTANT: bytes ARE ALREADY GREYSCALE!!!
					var g = pix16;
					gray[i] = (byte)(g >> 8);
				}

				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
				var pal = bmp.Palette;
				for (int i = 0; i < 256; i++) pal.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
				bmp.Palette = pal;

				CopyRawToBitmap(gray, bmp, bytesPerPixel: 1);
				return bmp;
			}

			//---------------------------------------------
			// 4) Packed BGR555 WITH EVRARIA 24-byte HEADER
			//---------------------------------------------
			if (n == raw_w_h * 2 + 24)
			{
				byte[] stripped = StripHeader(bytes, 24);
				if (stripped == null || stripped.Length != raw_w_h * 2) return null;

				var gray = new byte[raw_w_h];
				for (int i = 0; i < raw_w_h; i++)
				{
					byte b0 = stripped[2 * i + 0];
					byte b1 = stripped[2 * i + 1];
					int pix16 = (b0 | (b1 << 8));

					// IMPORTANT: bytes ARE ALREADY GREYSCALE!!!
					var g = pix16;
					gray[i] = (byte)(g >> 8);
				}

				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
				var pal = bmp.Palette;
				for (int i = 0; i < 256; i++) pal.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
				bmp.Palette = pal;

				CopyRawToBitmap(gray, bmp, bytesPerPixel: 1);
				return bmp;
			}

			//---------------------------------------------
			// 5) RAW BGR888 (3 bytes/pixel), NO HEADER
			//---------------------------------------------
			if (n == raw_w_h * 3)
			{
				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				CopyRawToBitmap(bytes, bmp, bytesPerPixel: 3); // our copy writes BGR as given
				return bmp;
			}

			//---------------------------------------------
			// 6) RAW BGR888 (3 bytes/pixel) WITH EVRARIA 24-byte HEADER
			//---------------------------------------------
			if (n == raw_w_h * 3 + 24)
			{
				byte[] stripped = StripHeader(bytes, 24);
				if (stripped == null || stripped.Length != raw_w_h * 3) return null;

				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				CopyRawToBitmap(stripped, bmp, bytesPerPixel: 3);
				return bmp;
			}

			//---------------------------------------------
			// 7) RAW BGRA8888 (4 bytes/pixel), NO HEADER
			//---------------------------------------------
			if (n == raw_w_h * 4)
			{
				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				CopyRawToBitmap(bytes, bmp, bytesPerPixel: 4);
				return bmp;
			}

			//---------------------------------------------
			// 8) RAW BGRA8888 (4 bytes/pixel) WITH EVRARIA 24-byte HEADER
			//---------------------------------------------
			if (n == raw_w_h * 4 + 24)
			{
				byte[] stripped = StripHeader(bytes, 24);
				if (stripped == null || stripped.Length != raw_w_h * 4) return null;

				var bmp = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				CopyRawToBitmap(stripped, bmp, bytesPerPixel: 4);
				return bmp;
			}

			//---------------------------------------------
			// 9) Container formats (PNG/JPG/GIF/BMP/TIFF...)
			//---------------------------------------------
			using (var ms = new System.IO.MemoryStream(bytes, writable: false))
			using (var img = System.Drawing.Image.FromStream(ms, useEmbeddedColorManagement: true, validateImageData: true))
			{
				// An Image loaded from a stream needs that stream to stay open, so a copy that no
				// longer depends on ms is returned.
				return new System.Drawing.Bitmap(img);
			}
		}
		catch
		{
			// Any decoding error gives null, which ExportToImage treats as nothing to save.
			return null;
		}
	}

	/// <summary>
	/// Copy raw pixel bytes into a destination Bitmap, handling stride alignment.
	/// For Format8bpp: expects 1 byte/pixel. For Format24bpp: expects 3 bytes/pixel..BGR order. For Format32bpp: expects 4 bytes/pixel..BGRA order.
	/// </summary>
	private static void CopyRawToBitmap(byte[] src, System.Drawing.Bitmap dst, int bytesPerPixel)
	{
		var rect = new System.Drawing.Rectangle(0, 0, dst.Width, dst.Height);
		var data = dst.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, dst.PixelFormat);
		try
		{
			// Bitmap rows are padded to a multiple of 4 bytes, so each row is copied on its own.
			// At width 10, 1 byte per pixel gives source rows of 10 bytes against a stride of 12,
			// and 3 bytes per pixel gives rows of 30 against a stride of 32.
			int dstStride = data.Stride;
			int srcStride = dst.Width * bytesPerPixel;
			var basePtr = data.Scan0;

			for (int y = 0; y < dst.Height; y++)
			{
				System.Runtime.InteropServices.Marshal.Copy(src, y * srcStride, basePtr + y * dstStride, srcStride);
			}
		}
		finally
		{
			dst.UnlockBits(data);
		}
	}
		#endregion

		/// <summary>
		/// Raised with the new path whenever DbFilePath changes, including from the writer thread
		/// during a rotation.
		/// </summary>
		public event Action<string> DatabasePathChanged;

		/// <summary>
		/// Handler exceptions are swallowed, so a failing subscriber cannot stop the writer partway
		/// through a rotation.
		/// </summary>
		private void OnDatabasePathChanged(string newPath)
		{
			try
			{
				DatabasePathChanged?.Invoke(newPath);
			}
			catch
			{
				// Never let UI/config refresh break database rotation.
			}
		}
		#region Database Rotation Methods
		/// <summary>
		/// Reads the size limit in GB from the shared configuration and converts it to bytes, so
		/// 0.5 GB gives 536,870,912. Zero means no limit, and it is also returned for missing
		/// configuration, for non-positive values and on any exception.
		/// </summary>
		private static long GetGlobalMaxDbBytes()
		{
			try
			{
				var config = Singleton<DataInterface.DataInterface>.Instance?.Configuration;
				var camProps = config?.CameraProperties;

				if (camProps == null)
					return 0;

				double gb = camProps.MaxDBSizeGB;
				if (gb <= 0)
					return 0;

				return (long)(gb * 1024.0 * 1024.0 * 1024.0);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Derives the follow-on file name from a trailing dash and number. images.db becomes
		/// images-01.db, images-01.db becomes images-02.db, and images-99.db becomes images-100.db,
		/// since the format pads to at least two digits. Text after the last dash that is not a
		/// number, as in run-a.db, counts as no suffix and gives run-a-01.db. A missing extension
		/// becomes .db.
		/// </summary>
		public static string GetNextDatabasePath(string currentPath)
		{
			if (string.IsNullOrWhiteSpace(currentPath))
				throw new ArgumentException("currentPath is null or empty.", nameof(currentPath));

			var dir = Path.GetDirectoryName(currentPath);
			if (dir == null)
				dir = string.Empty;

			var baseName = Path.GetFileNameWithoutExtension(currentPath) ?? string.Empty;
			var ext = Path.GetExtension(currentPath);
			if (string.IsNullOrEmpty(ext))
				ext = ".db";

			int dashIndex = baseName.LastIndexOf('-');
			int curIdx;
			string prefix;

			// numeric suffix if present
			if (dashIndex >= 0 && dashIndex + 1 < baseName.Length && int.TryParse(baseName.Substring(dashIndex + 1), out curIdx))
			{
				prefix = baseName.Substring(0, dashIndex);
				curIdx++;
			}
			else
			{
				// no numeric suffix → treat as index 1
				prefix = baseName;
				curIdx = 1;
			}

			string newFileName = string.Format("{0}-{1:00}{2}", prefix, curIdx, ext);

			return Path.Combine(dir, newFileName);
		}

		/// <summary>
		/// Compares the current file's size on disk with the limit. No limit, a missing file or an
		/// error all count as not reached.
		/// </summary>
		private bool IsDatabaseSizeLimitReached()
		{
			long maxBytes = GetGlobalMaxDbBytes();
			if (maxBytes <= 0)
				return false;

			try
			{
				var fi = new FileInfo(DbFilePath);
				if (!fi.Exists)
					return false;

				return fi.Length >= maxBytes;   
			}
			catch
			{
				return false;
			}
		}

		private void RotateDatabase(DateTime writtenUpTo)
		{
			// Start the in-memory image index of the new file with the groups not yet written to the old one
			// (newer than writtenUpTo), keeping their lists so later adds land in them. The already written
			// file on disk is unchanged. The swap is one assignment, so readers see the old or the new index.
			lock (_indexSync)
				ImageGroupsByTime = new SortedDictionary<DateTime, List<SensorBitmapInfo>>(ImageGroupsByTime.Where(g => g.Key > writtenUpTo).ToDictionary(g => g.Key, g => g.Value));

			// Clears the browsing cursor, which pointed into the old index.
			this.currDateTime = default(DateTime);

			// Point to new database file only; DO NOT Load() here (new file is empty)
			DbFilePath = GetNextDatabasePath(DbFilePath);
		}
		#endregion

		/// <summary>
		/// Logs a warning for Warning or Full unless the matching flag says it was already shown;
		/// other statuses log nothing. It returns true for every status, and callers store that in
		/// their flag. The DbFilePath parameter hides the property and only supplies the file name
		/// for the message.
		/// </summary>
		private bool WarnUser(DiskSpaceGuard.DiskStatus diskStatus, string DbFilePath, bool alreadyWarnedDiskWarning = false, bool alreadyWarnedDiskFull = false)
		{
			string dbName = System.IO.Path.GetFileNameWithoutExtension(DbFilePath);

			switch (diskStatus)
			{
				case DiskSpaceGuard.DiskStatus.Warning:
					if (!alreadyWarnedDiskWarning)
						EventHelper.AsyncFire(AlignmentObject.LogWarningMessageEvent, string.Format(Resources.DiskSpaceWarningMessage, dbName));
					break;
				case DiskSpaceGuard.DiskStatus.Full:
					if (!alreadyWarnedDiskFull)
						EventHelper.AsyncFire(AlignmentObject.LogWarningMessageEvent, string.Format(Resources.DiskSpaceFullMessage, dbName));
					break;
			}

			// Tell caller we have warned once, to not warn again.
			return true;
		}

		/// <summary>
		/// Fills the source properties from the metadata collection of an already open database.
		/// Missing keys become empty strings, and a missing or unparsable created time becomes
		/// null.
		/// </summary>
		private void LoadSourceJobMetadata(LiteDatabase db)
		{
			try
			{
				var metaCol = db.GetCollection<MetadataEntry>("metadata", BsonAutoId.ObjectId);
				metaCol.EnsureIndex(x => x.Key, unique: true);

				MetadataEntry nameEntry = metaCol.FindOne(x => x.Key == MetadataKeys.SourceJobName);
				MetadataEntry pathEntry = metaCol.FindOne(x => x.Key == MetadataKeys.SourceJobPath);
				MetadataEntry groupEntry = metaCol.FindOne(x => x.Key == MetadataKeys.SourceGroupName);
				MetadataEntry aoEntry = metaCol.FindOne(x => x.Key == MetadataKeys.SourceAoName);
				MetadataEntry createdEntry = metaCol.FindOne(x => x.Key == MetadataKeys.CreatedTime);

				SourceJobName = nameEntry?.Value ?? string.Empty;
				SourceJobPath = pathEntry?.Value ?? string.Empty;
				SourceGroupName = groupEntry?.Value ?? string.Empty;
				SourceAoName = aoEntry?.Value ?? string.Empty;
				CreatedTime = ParseCreatedTime(createdEntry?.Value);
			}
			catch
			{
				// Older databases may not have source job metadata. Treat that as no source info.
			}
		}

		/// <summary>
		/// Reads the round-trip "o" text that TryPersistSourceJobMetadata writes, and RoundtripKind
		/// keeps its Kind. Blank or unparsable text gives null.
		/// </summary>
		private static DateTime? ParseCreatedTime(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
				return null;

			DateTime parsed;
			if (DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out parsed))
				return parsed;

			return null;
		}

		/// <summary>
		/// Does nothing until the database file exists, so values set before then stay in memory
		/// only. The writer is restarted in finally even when the write fails, but only if it was
		/// running before.
		/// </summary>
		private void TryPersistSourceJobMetadata()
		{
			if (string.IsNullOrWhiteSpace(DbFilePath) || !File.Exists(DbFilePath))
				return;

			// LiteDB supports a single writer per file, so the background writer
			// is drained and stopped while this method opens its own LiteDatabase
			// on the same path.

			bool writerWasRunning = _writerTask != null;

			if (writerWasRunning)
				FlushAndStopBackgroundWriter();

			try
			{
				using (AcquirePathLease(DbFilePath))
				{
					WaitForExclusiveAccess(DbFilePath, TimeSpan.FromSeconds(3));

					using (var db = OpenWithRetry(DbFilePath))
					{
						var metaCol = db.GetCollection<MetadataEntry>("metadata", BsonAutoId.ObjectId);
						metaCol.EnsureIndex(x => x.Key, unique: true);
						UpsertMetadata(metaCol, MetadataKeys.SourceJobName, SourceJobName);
						UpsertMetadata(metaCol, MetadataKeys.SourceJobPath, SourceJobPath);
						UpsertMetadata(metaCol, MetadataKeys.SourceGroupName, SourceGroupName);
						UpsertMetadata(metaCol, MetadataKeys.SourceAoName, SourceAoName);

						// CreatedTime is only written once: if the existing database has
						// a created time, keep it. Otherwise assign it from the earliest
						// image timestamp (or now if there are no images yet).
						var existingCreated = metaCol.FindOne(x => x.Key == MetadataKeys.CreatedTime);
						if (existingCreated == null)
						{
							// Keys are sorted, so Min is the earliest timestamp. DateTime.Now is
							// local time, which the "o" format stores with its offset.
							DateTime createdValue = ImageGroupsByTime != null && ImageGroupsByTime.Count > 0
								? ImageGroupsByTime.Keys.Min()
								: DateTime.Now;

							UpsertMetadata(metaCol, MetadataKeys.CreatedTime, createdValue.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
							CreatedTime = createdValue;
						}
						else
						{
							CreatedTime = ParseCreatedTime(existingCreated.Value);
						}
					}
				}
			}
			catch
			{
				// Metadata is helpful, but it must never break image conversion/loading.
			}
			finally
			{
				// Restart the writer if it was running before this method was called
				if (writerWasRunning)
					StartBackgroundWriter();
			}
		}

		/// <summary>
		/// Keeps one row per key by updating the existing row or inserting a new one, and stores
		/// null as an empty string. The unique index on Key makes a second insert for the same key
		/// fail.
		/// </summary>
		private static void UpsertMetadata(ILiteCollection<MetadataEntry> meta, string key, string value)
		{
			var entry = meta.FindOne(x => x.Key == key);
			if (entry == null)
			{
				meta.Insert(new MetadataEntry { Key = key, Value = value ?? string.Empty });
				return;
			}

			entry.Value = value ?? string.Empty;
			meta.Update(entry);
		}

		#region Helper Classes
		/// <summary>
		/// One stored row. AddEntryToQueue puts exactly one BitmapRecord into each row, but Load
		/// flattens the list, so rows with several records are read as well.
		/// </summary>
		private class ImageGroupEntry  // One timestamp drives many BitmapRecords
		{
			public ObjectId Id { get; set; }                // LiteDB 5: use ObjectId (or BsonAuto)
			public DateTime Timestamp { get; set; }
			public Guid GroupId { get; set; }               // unique group identifier, the same for all records in this set
			public List<BitmapRecord> Bitmaps { get; set; } // array of different Bitmaps for the Timestamp

			public ImageGroupEntry()
			{
				// Id is set here, so every instance has its key before LiteDB inserts it.
				Id = ObjectId.NewObjectId();
				Bitmaps = new List<BitmapRecord>();
			}
		}
		/// <summary>
		/// Rows written by AddEntryToQueue repeat width, height, transform and sensor in every
		/// chunk. The joined record keeps those of chunk 0.
		/// </summary>
		private class BitmapRecord // byte array for each image
		{
			public byte[] BitmapBytes { get; set; }
			public int Width { get; set; }
			public int Height { get; set; }
			public Xform3dSerializable Transform { get; set; }
			public Guid SensorGUID { get; set; }
			public Guid BitmapId { get; set; }      // Matches one full source bitmap split into MaxBitmapChunkBytes rows
			public int ChunkIndex { get; set; }     // Row order for this bitmap's chunks (0..ChunkCount-1)
			public int ChunkCount { get; set; }     // Total rows expected for BitmapId
			public double? PhysicalWidthMm { get; set; }
			public double? PhysicalHeightMm { get; set; }
		}
		/// <summary>
		/// A key/value row of the metadata collection. Values are plain strings, times included.
		/// </summary>
		private class MetadataEntry
		{
			public ObjectId Id { get; set; }
			public string Key { get; set; }
			public string Value { get; set; }

			public MetadataEntry()
			{
				Id = ObjectId.NewObjectId();
			}
		}
		/// <summary>
		/// Immutable result of ReadMetadata. Empty strings and null times mean the value was
		/// missing or could not be read.
		/// </summary>
		public sealed class DatabaseMetadataInfo
		{
			public DatabaseMetadataInfo(string dbFilePath, string jobName, string groupName, string aoName, DateTime? createdTime, DateTime? firstEntryTime, DateTime? lastEntryTime, int entryCount)
			{
				DbFilePath = dbFilePath;
				JobName = jobName;
				GroupName = groupName;
				AoName = aoName;
				CreatedTime = createdTime;
				FirstEntryTime = firstEntryTime;
				LastEntryTime = lastEntryTime;
				EntryCount = entryCount;
			}

			public string DbFilePath { get; }
			public string JobName { get; }
			public string GroupName { get; }
			public string AoName { get; }
			public DateTime? CreatedTime { get; }
			public DateTime? FirstEntryTime { get; }
			public DateTime? LastEntryTime { get; }
			public int EntryCount { get; }
		}
		// Transform serializable wrapper
		public class Xform3dSerializable
		{
			/// <summary>
			/// Twelve floats matching Xform_3d_type field by field, as public settable properties
			/// that LiteDB can map.
			/// </summary>
			public float Xx { get; set; }
			public float Yx { get; set; }
			public float Zx { get; set; }
			public float Dx { get; set; }
			public float Xy { get; set; }
			public float Yy { get; set; }
			public float Zy { get; set; }
			public float Dy { get; set; }
			public float Xz { get; set; }
			public float Yz { get; set; }
			public float Zz { get; set; }
			public float Dz { get; set; }

			public Xform3dSerializable()
			{
				// LiteDB needs a parameterless constructor
			}

			/// <summary>
			/// Copies all twelve components, and ToStruct copies them back, so a round trip through
			/// the file keeps the transform unchanged.
			/// </summary>
			public Xform3dSerializable(ScanPackHelper.Xform_3d_type xf)
			{
				Xx = xf.Xx; Yx = xf.Yx; Zx = xf.Zx; Dx = xf.Dx;
				Xy = xf.Xy; Yy = xf.Yy; Zy = xf.Zy; Dy = xf.Dy;
				Xz = xf.Xz; Yz = xf.Yz; Zz = xf.Zz; Dz = xf.Dz;
			}

			public ScanPackHelper.Xform_3d_type ToStruct()
			{
				return new ScanPackHelper.Xform_3d_type
				{
					Xx = Xx,
					Yx = Yx,
					Zx = Zx,
					Dx = Dx,
					Xy = Xy,
					Yy = Yy,
					Zy = Zy,
					Dy = Dy,
					Xz = Xz,
					Yz = Yz,
					Zz = Zz,
					Dz = Dz
				};
			}

		}
		/// <summary>
		/// These strings are the stored Key values. Renaming one would hide the metadata already
		/// saved in existing files.
		/// </summary>
		private static class MetadataKeys
		{
			public const string SourceJobName = "SourceJobName";
			public const string SourceJobPath = "SourceJobPath";
			public const string SourceGroupName = "SourceGroupName";
			public const string SourceAoName = "SourceAoName";
			public const string CreatedTime = "CreatedTime";
		}
		#endregion
	}
}
