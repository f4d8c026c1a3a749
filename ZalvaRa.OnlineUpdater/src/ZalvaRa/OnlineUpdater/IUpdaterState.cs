using System;

namespace ZalvaRa.OnlineUpdater
{
  /// <summary>
  /// Интерфейс, через который осуществляется контроль за состоянием обновсиервиса.
  /// </summary>
  public interface IUpdaterState
  {
    /// <summary>
    /// Время перходя в текущее состояние.
    /// </summary>
    DateTime Begin { get; }

    /// <summary>
    /// Последнее исключение, произошедшее в процессе обновления.
    /// </summary>
    Exception UpdaterException { get; set; }
  }
}
