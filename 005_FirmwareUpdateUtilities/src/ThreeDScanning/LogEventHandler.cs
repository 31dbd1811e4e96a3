namespace ThreeDScanning
{
  public delegate void LogEventHandler(object source, LogEventArgs e);
}
