/*
 * Fetches a URL on a thread reserved from ThreadManager and stores the start of the response body
 * in result. If no thread can be reserved, Start completes at once and result stays null.
 * Otherwise Perform releases the holder on both paths and completes with an error on any
 * exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using SolleTo.Infrastructure;

public class MonoHtmlTask : AsynchronousTask {
  public string URL;
  public string result;

  private ThreadManager    threadManager;
  private ThreadHolder     holder;

  public MonoHtmlTask(string url) {
    URL           = url;
    threadManager = SingletonManager.Get<ThreadManager>();
  }

  public override void Start() {
    if (threadManager.TryReserve(out holder, false)) {
      threadManager.Start(holder, Perform, false, "MonoHtmlTask");
    } else {
      Complete();
    }
  }

  void Perform() {
    HttpWebRequest request = (HttpWebRequest) WebRequest.Create(URL);

    try {
      StringBuilder resultBuilder = new StringBuilder();

      using (HttpWebResponse response = (HttpWebResponse) request.GetResponse()) {
        // For a status outside this range, result stays empty and the task still completes without
        // error.
        bool success = (int) response.StatusCode < 299 && (int) response.StatusCode >= 200;

        if (success) {
          using (StreamReader sr = new StreamReader(response.GetResponseStream())) {
            // A single Read of up to 300 chars, so result holds at most the first 300 characters,
            // and fewer if one call returns less.
            char[] buffer = new char[300];
            int read = sr.Read(buffer, 0, buffer.Length);
            resultBuilder.Append(buffer, 0, read);
          }
        }

        response.Close();
      }

      result = resultBuilder.ToString();
    } catch (Exception e) {
      // The holder is released before the error completion, as on the success path.
      threadManager.Release(holder);
      CompleteWithError("Unable to load " + URL, -1);
      Log.Exception(e);
      return;
    }

    threadManager.Release(holder);
    Complete();
  }
}
