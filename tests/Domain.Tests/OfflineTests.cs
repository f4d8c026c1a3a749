/*
 * Runs the tests that need no database. It checks HistoryContainer undo and redo over a small
 * string originator. It reads the Word report that ReportCreator writes back through the Open XML
 * SDK. It checks that MailSender delivers to an aiosmtpd server started as a child Python process.
 * Nav and State form a minimal memento pair in which restoring a state swaps it with the current
 * one, so the memento returned by a restore can reverse it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using ZalvaRa.DomainLogic.History;
using ZalvaRa.DomainLogic.Mailing;
using ZalvaRa.DomainLogic.Reports;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Domain.Tests
{
    public class OfflineTests
    {
        private class Nav : HistoryOriginator
        {
            public string Current;
            public IMemento SaveState() { return new State { Nav = this, Value = Current }; }
            /// <summary>
            /// The current value is captured before it is overwritten and returned, which is what
            /// lets every restore be reversed.
            /// </summary>
            public IMemento RestoreState(IMemento m) { IMemento old = SaveState(); Current = ((State)m).Value; return old; }
        }

        private class State : IMemento
        {
            public Nav Nav;
            public string Value;
            public HistoryOriginator Owner { get { return Nav; } }
            public IMemento Restore() { return Nav.RestoreState(this); }
        }

        [Fact]
        public void HistoryUndoesAndRedoesAndDropsEmptyCompounds()
        {
            var nav = new Nav { Current = "a" };
            var history = new HistoryContainer();
            // The history holds state "a" from before the change to "b".
            history.Do(nav.SaveState());
            nav.Current = "b";
            // An empty compound is begun and ended; the assertions expect it to leave no undo
            // step, so one Undo reaches "a" and nothing is left to undo.
            history.BeginCompoundDo();
            history.EndCompound();

            history.Undo();
            Assert.Equal("a", nav.Current);
            Assert.False(history.CanUndo);
            // Redo restores the memento the undo returned, which holds "b".
            history.Redo();
            Assert.Equal("b", nav.Current);
        }

        [Fact]
        public void ReportDocxHoldsTheRowsItWasGiven()
        {
            // The start time picks the new report out of older .docx files in the temp Word
            // folder; the one-second margin allows a write time just before start.
            DateTime start = DateTime.Now;
            var report = new ReportCreator();
            report.FormatHeader("Edition", new DateTime(2026, 1, 1), new DateTime(2026, 2, 1));
            report.FormatTableHeader();
            report.InsertSuperTopic("Section", 2);
            report.InsertTopic("Topic", 2);
            report.InsertType("Type", 1);
            report.InsertDocument("Document", "01.01.2026", "5", "7");
            report.ShowWord();

            string docx = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Word")).GetFiles("*.docx")
                .Where(f => f.LastWriteTime >= start.AddSeconds(-1)).OrderBy(f => f.LastWriteTime).Last().FullName;
            using (var doc = WordprocessingDocument.Open(docx, false))
            {
                // Each row is flattened to its cells joined by "|", and each cell to its
                // paragraphs joined by "/", so the header row reads as an empty first cell
                // followed by three lines of text.
                var rows = doc.MainDocumentPart.Document.Body.Descendants<W.TableRow>()
                    .Select(r => string.Join("|", r.Elements<W.TableCell>().Select(c => string.Join("/", c.Elements<W.Paragraph>().Select(p => p.InnerText))))).ToArray();
                // Six rows are expected; rows 0, 2, 4 and 5 are checked below.
                Assert.Equal(6, rows.Length);
                Assert.StartsWith("|/Перечень тем материалов,/опубликованных в издании Edition/с: ", rows[0]);
                // The number passed with a heading goes to the first cell and the name to the
                // second, and the last three cells stay empty.
                Assert.Equal("2|Section|||", rows[2]);
                Assert.Equal("1|Type|||", rows[4]);
                Assert.Equal("|Document|01.01.2026|5|7", rows[5]);
            }
        }

        [Fact]
        public void MailArrivesAtTheLocalSmtpServer()
        {
            // Binding to port 0 lets the OS pick a free port, and the listener is stopped at once
            // so the SMTP server can take that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // -u keeps Python's output unbuffered, so each received line reaches
            // OutputDataReceived promptly.
            var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + port) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                string output = "";
                // Output arrives on another thread, so appends are guarded by the same lock on
                // server that the assertions take.
                server.OutputDataReceived += (s, e) => { lock (server) output += e.Data + "\n"; };
                server.BeginOutputReadLine();
                // Up to 50 tries 100 ms apart, about five seconds, for the server to accept
                // connections.
                for (int i = 0; i < 50 && !Connects(port); i++)
                    Thread.Sleep(100);

                string attachment = Path.GetTempFileName();
                File.WriteAllText(attachment, "update");
                var sender = new MailSender("127.0.0.1", port, "publisher@example.org", "secret");
                var message = sender.CreateMailMessage("subscriber@example.org", "Update 7", "Body text");
                sender.AddAttachment(ref message, attachment);
                sender.SendMail(message);
                message.Dispose();

                // The same five-second budget for the message's Subject line to show up in the
                // server's printed output.
                for (int i = 0; i < 50 && !output.Contains("Subject: Update 7"); i++)
                    Thread.Sleep(100);
                lock (server)
                {
                    Assert.Contains("Subject: Update 7", output);
                    Assert.Contains("subscriber@example.org", output);
                }
            }
            finally
            {
                // Kill runs even when an assertion fails, so the server process never outlives the
                // test.
                server.Kill();
            }
        }

        private static bool Connects(int port)
        {
            // A connection that opens and closes counts as ready; a refused one surfaces as
            // SocketException.
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }
    }
}
