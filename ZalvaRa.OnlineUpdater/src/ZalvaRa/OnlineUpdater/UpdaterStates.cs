using System;

using ZalvaRa.DomainLogic.Update;

namespace ZalvaRa.OnlineUpdater
{
  /// <summary>
  /// Класс представляет состояние апдейтера, находящегося в режиме начала обновления. В этом состоянии апдейтер недоступен для вызовов пользователем.
  /// </summary>
  public class UpdaterStateDownloadingInfo : IUpdaterState
  {
    /// <summary>
    /// The start time can be set only through the constructor, since the property exposes no
    /// setter.
    /// </summary>
    private DateTime m_begin = DateTime.MinValue; // Указание времени, когда обновсиервис перешёл в текущее состояние.
    /// <summary>
    /// The error is not a constructor argument here. It stays null until someone assigns it through
    /// the setter, so consumers must allow null.
    /// </summary>
    private Exception m_updaterException = null; // Последнее исключение, произошедшее в процессе обновления.

    /// <summary>
    /// Конструктор обновсиервиса, переходящего в состояние обновления.
    /// </summary>
    /// <param name="begin">Время перходя в текущее состояние.</param>
    public UpdaterStateDownloadingInfo(DateTime begin)
    {
      m_begin=begin;
    }

    /// <summary>
    /// Время перходя в текущее состояние.
    /// </summary>
    public DateTime Begin
    {
      get { return m_begin; }
    }

    /// <summary>
    /// Последнее исключение, произошедшее в процессе обновления.
    /// </summary>
    public Exception UpdaterException
    {
      get { return m_updaterException; }
      set { m_updaterException = value; }
    }
  }

  /// <summary>
  /// Класс представляет состояние апдейтера - обновления. В этом состоянии апдейтер недоступен для вызовов пользователем.
  /// </summary>
  public class UpdaterStateDownloadingUpdate : IUpdaterState
  {
    private DateTime m_begin = DateTime.MinValue; // Указание времени, когда обновсиервис перешёл в текущее состояние.
    private string m_currentUpdateFile = string.Empty; // Текущий скачиваемый файл обновления.
    private int m_currentFileSize = 0; // Размер текущего скачиваемого файла.
    /// <summary>
    /// Progress is not set by the constructor and starts at 0. It is changed only through the
    /// setter while the state object stays the same.
    /// </summary>
    private double m_progress = 0.0; // Процент готовности обновления - относительной того времени, что занимает его скачивание.
    /// <summary>
    /// This field is null until assigned after construction, the same as in the other non-error
    /// states.
    /// </summary>
    private Exception m_updaterException = null; // Последнее исключение, произошедшее в процессе обновления.
    private int m_filesToDownload = 0; // Количество требуемых файлов.
    private int m_filesTotal = 0; // Общее количество всех файлов.
    private int m_filesReady = 0; // Количество скачанных файлов.

    /// <summary>
    /// Конструктор обновсиервиса, переходящего в состояние обновления.
    /// </summary>
    /// <param name="begin">Время перходя в текущее состояние.</param>
    public UpdaterStateDownloadingUpdate(DateTime begin, int size, string fileName, int filesToDownload, int filesReady, int filesTotal)
    {
      // Sizes and file counts are stored exactly as passed, and nothing checks that the ready
      // count is no greater than the total.
      m_currentFileSize=size;
      m_begin=begin;
      m_currentUpdateFile=fileName;
      m_filesToDownload=filesToDownload;
      m_filesReady=filesReady;
      m_filesTotal=filesTotal;
    }

    /// <summary>
    /// Время перходя в текущее состояние.
    /// </summary>
    public DateTime Begin
    {
      get { return m_begin; }
    }

    /// <summary>
    /// Последнее исключение, произошедшее в процессе обновления.
    /// </summary>
    public Exception UpdaterException
    {
      get { return m_updaterException; }
      set { m_updaterException = value; }
    }

    /// <summary>
    /// Текущий скачиваемый файл обновления.
    /// </summary>
    public string CurrentUpdateFile
    {
      get { 
        // The raw file name stays in the field, and the formatted form is recomputed on every
        // read, so the UI never sees the stored spelling through this property.
        return UpdateFormatter.CorrectBalanceDBUpdateFileNameString(m_currentUpdateFile);
      }
    }

    /// <summary>
    /// Название текущего обновления
    /// </summary>
    public string CurrentUpdateName
    {
      get
      {
        string name = m_currentUpdateFile.ToLower();
        if (name.IndexOf("addition_00")==0)
        {
          name=name.Substring("addition_00".Length);

          // Обрезаем вторую расширение если нужно .bin-par
          int LastIndex=0;
          // Take the position from the end, because an extension-like text can also occur earlier
          // in the name.
          if (name.EndsWith(".par")) LastIndex=name.LastIndexOf(".par");
          else if (name.EndsWith(".bin")) LastIndex=name.LastIndexOf(".bin");
          // The cut happens only when more than three characters precede the extension. For
          // example, "1234.par" gives index 4 and becomes "1234", while "123.par" gives index 3
          // and keeps its extension.
          if (LastIndex>3) name= name.Substring(0,LastIndex);
          // The result is returned in upper case, unlike the else branch, which returns lower
          // case.
          return name.ToUpper();
        }
        else return name;
      }
    }

    /// <summary>
    /// Размер текущего скачиваемого файла.
    /// </summary>
    public int CurrentUpdateFizeSize
    {
      get
      {
        return m_currentFileSize;
      }
    }

    /// <summary>
    /// Процент готовности обновления - относительной того времени, что занимает его скачивание.
    /// </summary>
    public double Progress
    {
      get { return m_progress; }
      // The value is stored as given, with no clamping, so the range depends on the caller.
      set { m_progress = value;    }
    }

  
    /// <summary>
    /// Количество файлов необходимых для обновления.
    /// </summary>
    public int FilesToDownload
    {
      get
      {
        return m_filesToDownload;
      }
    }

    /// <summary>
    /// Количество всех файлов.
    /// </summary>
    public int TotalFiles
    {
      get
      {
        return m_filesTotal;
      }
    }

    /// <summary>
    /// Количество скачанных файлов.
    /// </summary>
    public int ReadyFiles
    {
      get
      {
        return m_filesReady;
      }
    }
  }

  /// <summary>
  /// Класс представляет состояние апдейтера после ошибки обновления.
  /// </summary>
  public class UpdaterStateError : IUpdaterState
  {
    private DateTime m_begin = DateTime.MinValue; // Указание времени, когда обновсиервис перешёл в текущее состояние.
    private Exception m_updaterException = null; // Последнее исключение, произошедшее в процессе обновления.

    /// <summary>
    /// Конструктор обновсиервиса, переходящего в состояние ошибки.
    /// </summary>
    /// <param name="begin">Время перходя в текущее состояние.</param>
    /// <param name="ex">Исключение, произошедшее в процессе обновления.</param>
    public UpdaterStateError(DateTime begin, Exception ex)
    {
      m_begin=begin;
      // The exception is stored as given, and a null argument is accepted without a check. The
      // setter can still replace it later.
      m_updaterException=ex;
    }

    /// <summary>
    /// Время перходя в текущее состояние.
    /// </summary>
    public DateTime Begin
    {
      get { return m_begin; }
    }

    /// <summary>
    /// Последнее исключение, произошедшее в процессе обновления.
    /// </summary>
    public Exception UpdaterException
    {
      get { return m_updaterException; }
      set { m_updaterException = value; }
    }
  }

  /// <summary>
  /// Класс представляет состояние апдейтера в завершённом состоянии.
  /// </summary>
  public class UpdaterStateFinished : IUpdaterState
  {
    private DateTime m_begin = DateTime.MinValue; // Указание времени, когда обновсиервис перешёл в текущее состояние.
    private Exception m_updaterException = null; // Последнее исключение, произошедшее в процессе обновления.
    private int m_filesToDownload = 0; // Количество требуемых файлов.
    private int m_filesTotal = 0; // Общее количество всех файлов.
    private int m_filesReady = 0; // Количество скачанных файлов.
    /// <summary>
    /// This field keeps DateTime.MinValue only if the constructor is never run. Otherwise it holds
    /// whatever value the caller passed.
    /// </summary>
    private DateTime m_latestUpdate = DateTime.MinValue; // Указание времени, когда было обновление более давнее о текущего.

    /// <summary>
    /// Конструктор обновсиервиса, переходящего в завершённое состояние.
    /// </summary>
    /// <param name="begin">Время перходя в текущее состояние.</param>
    public UpdaterStateFinished(DateTime begin, DateTime latestUpdate, int filesToDownload, int filesReady, int filesTotal)
    {
      // The finished state carries the same file counters as the downloading state, so the final
      // counts remain available after the download ends.
      m_begin=begin;
      m_latestUpdate=latestUpdate;
      m_filesToDownload=filesToDownload;
      m_filesReady=filesReady;
      m_filesTotal=filesTotal;
    }

    /// <summary>
    /// Время перходя в текущее состояние.
    /// </summary>
    public DateTime Begin
    {
      get { return m_begin; }
    }

    /// <summary>
    /// Последнее исключение, произошедшее в процессе обновления.
    /// </summary>
    public Exception UpdaterException
    {
      get { return m_updaterException; }
      set { m_updaterException = value; }
    }

    /// <summary>
    /// Количество файлов необходимых для обновления.
    /// </summary>
    public int FilesToDownload
    {
      get
      {
        return m_filesToDownload;
      }
    }

    /// <summary>
    /// Количество всех файлов.
    /// </summary>
    public int TotalFiles
    {
      get
      {
        return m_filesTotal;
      }
    }

    /// <summary>
    /// Количество скачанных файлов.
    /// </summary>
    public int ReadyFiles
    {
      get
      {
        return m_filesReady;
      }
    }

    /// <summary>
    /// Указание времени, когда было обновление более давнее о текущего.
    /// </summary>
    public DateTime LatestUpdate
    {
      get { return m_latestUpdate; }
    }
  }

  /// <summary>
  /// Класс представляет состояние апдейтера в состоянии инициализации. В этом состоянии апдейтер недоступен для вызовов пользователем.
  /// </summary>
  public class UpdaterStateInit : IUpdaterState
  {
    private DateTime m_begin = DateTime.MinValue; // Указание времени, когда обновсиервис перешёл в текущее состояние.
    private Exception m_updaterException = null; // Последнее исключение, произошедшее в процессе обновления.
    /// <summary>
    /// This field is set from the constructor argument and is read-only afterwards.
    /// </summary>
    private DateTime m_latestUpdate = DateTime.MinValue; // Указание времени, когда было обновление более давнее о текущего.

    /// <summary>
    /// Конструктор обновсиервиса, переходящего в состояние инициализации.
    /// </summary>
    /// <param name="begin">Время перходя в текущее состояние.</param>
    public UpdaterStateInit(DateTime begin, DateTime latestUpdate)
    {
      // Initialization records the start time and the latest update, and the error stays null
      // until assigned.
      m_begin=begin;
      m_latestUpdate=latestUpdate;
    }

    /// <summary>
    /// Время перходя в текущее состояние.
    /// </summary>
    public DateTime Begin
    {
      get { return m_begin; }
    }

    /// <summary>
    /// Последнее исключение, произошедшее в процессе обновления.
    /// </summary>
    public Exception UpdaterException
    {
      get { return m_updaterException; }
      set { m_updaterException = value; }
    }

    /// <summary>
    /// Указание времени, когда было обновление более давнее о текущего.
    /// </summary>
    public DateTime LatestUpdate
    {
      get { return m_latestUpdate; }
    }
  }
}
