/*
 * These tests exercise the legacy services. The main one is a NetMQ round trip: a job goes out
 * through the server's message creator, a started CalculationNode calculates it with a stub
 * calculator, and the answer is read back from the answer queue. The others check that a NetMQ
 * send to an unread queue fails, that removing one task's messages from the in-memory queue leaves
 * another task's message, and that PrismaPro settings are written under a comma culture. They also
 * cover a quality-report XML round trip, Photoshop resource blocks read from a TIFF tag, and a
 * health check after a reported OutOfMemoryException. The round trip builds the global service
 * locator and NetMQ state, so its finally block tears both down for the other classes in the
 * "ServiceLocator" collection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Logging;
using Selratia.Framework.SimpleInjector.Extensions;
using Selratia.Services.ApplicationUtils;
using Selratia.Services.Configuration;
using Selratia.Services.Legacy.CalcNetMq;
using Selratia.Services.Legacy.CalcNode;
using Selratia.Services.Legacy.CalcServer;
using Selratia.Services.Legacy.ServiceBus;
using Selratia.Services.Serialization;
using Selratia.Services.Time;
using Xunit;
using System.IO;
using System.Xml.Serialization;
using BitMiracle.LibTiff.Classic;
using Selratia.Framework.Abstractions.HealthChecks;
using Selratia.Domain.Tuples;
using Selratia.Services.Legacy.HealthCheck;
using Selratia.Services.Legacy.IcXml;
using Selratia.Services.Legacy.TiffImage.AdobeImageResource;

namespace Enterprise.Tests
{
    /// <summary>
    /// The legacy services' calculation server and node over NetMQ: the server's message creator
    /// queues a job on the request queue, a started calculation node takes it, calculates it and puts its
    /// answer on the answer queue, where the server side reads it back.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ServicesLegacyTests
    {
        /// <summary>
        /// Adds the singleton marker interface to the dummy logger, so one instance can be handed
        /// to the queue helpers, the node and the health service below.
        /// </summary>
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>The node reads its queue names from the configuration (none set: the defaults).</summary>
        public class NodeConfigurationBindings : ColibriDiBindings
        {
            /// <summary>
            /// Registered as a singleton, so every resolve during the test gets the same
            /// LocalConfigurationManager.
            /// </summary>
            public override void Register(IContainer container)
            {
                container.Register<IConfigurationManager, LocalConfigurationManager>(LifeStyle.Singleton);
            }
        }

        /// <summary>The node's calculation: one answer per standard of the job, named after the standard.</summary>
        private sealed class OneAnswerPerStandard : IRecipeCalculator
        {
            /// <summary>
            /// Each standard of the request becomes one answer carrying the request's Id, Issuer,
            /// task oid and user group, with status NoRecipeFound. A job with the single standard
            /// "Red 17" yields exactly one answer named "Red 17".
            /// </summary>
            public System.Collections.Generic.IList<RecipeCalcAnswer> CalculateRecipes(RecipeCalcRequest request, bool goParallelOverStandards, CancellationToken ct) =>
                request.Standards.Select(s => new RecipeCalcAnswer
                {
                    Name = s.Name, Id = request.Id, Issuer = request.Issuer, ColibriTaskOid = request.ColibriTaskOid,
                    UserGroup = request.UserGroup, RecipeCalcStatus = RecipeCalcStatus.NoRecipeFound,
                }).ToList();

            /// <summary>
            /// The callback runs synchronously, once per answer and in standard order, before this
            /// method returns.
            /// </summary>
            public void CalculateRecipesNonBlocking(RecipeCalcRequest request, bool goParallelOverStandards, Action<RecipeCalcAnswer> onAnswerCreated, CancellationToken ct)
            {
                foreach (var answer in CalculateRecipes(request, goParallelOverStandards, ct))
                    onAnswerCreated(answer);
            }
        }

        [Fact]
        public void AJobQueuedByTheServerIsCalculatedByANodeAndItsAnswerComesBack()
        {
            var log = new SingletonLogger();
            var serialization = new NewtonsoftJsonSerialization();
            var queueHelper = new NetMqQueueHelper(log, serialization, new SystemDateTimeAdapter());
            var queueService = new NetMqQueueService(serialization, log, queueHelper);
            // This fills the global service locator; ClearServiceLocator in finally undoes it for
            // later tests in the collection.
            ColibriDependencyInjection.Build(log).UseSimpleInjector().Bind<NodeConfigurationBindings>().Complete();

            // The server creates both queues under their default names, as CalculationServer does.
            Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist("default_request_queue_name"));
            Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist("default_answer_queue_name"));
            // These two clients are the server's ends of the queues: the job is sent on the first,
            // and the answer is awaited on the second.
            Assert.True(queueHelper.TryGetQueueClientFromName(out var requestClient, "default_request_queue_name"));
            Assert.True(queueHelper.TryGetQueueClientFromName(out var answerClient, "default_answer_queue_name"));

            // The 60 s token bounds both the answer loop and the node's run; finally cancels it
            // early so the node stops.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var node = new CalculationNode(log, queueHelper, new ColibriCalcNodeSettingsProvider(), new VersionHelper(),
                new NetMqQueueWorker(log, new OneAnswerPerStandard(), queueService, new ColibriCalcNodeSettingsProvider()));
            // StartUp hands back the node's running tasks, which finally waits on after
            // cancelling.
            var nodeTasks = node.StartUp(cts.Token);
            try
            {
                // One job with one standard, sent by the server's message creator.
                var taskOid = Guid.NewGuid();
                var job = new RecipeCalcRequest { Name = "job", Id = "job-1", Issuer = "tester", ColibriTaskOid = taskOid, UserGroup = "Default", ProductTemplate = new ProductTemplate() };
                job.Standards.Add(new Standard { Name = "Red 17" });
                // This is a blocking wait on the async send, so the job is on the request queue
                // before polling begins.
                new RecipeMessageCreator(queueService, new ColibriCalcServerSettingsProvider(), log)
                    .FillContentIntoMessageCollectionAsync(requestClient, job, cts.Token).Wait(cts.Token);

                // The server side waits for the node's answer, each receive up to one second.
                Tuple<bool, IMessage> received;
                do
                {
                    // .Result blocks for up to one second per try. The loop ends on the first
                    // received message or once the token has fired.
                    received = answerClient.TryReceiveAsync(TimeSpan.FromSeconds(1), cts.Token).Result;
                }
                while (!received.Item1 && !cts.IsCancellationRequested);
                Assert.True(received.Item1, "no answer within 60 s");

                var content = received.Item2.Content;
                // The task oid and id survive the trip through the node, and a non-empty NodeId
                // shows the node stamped the content.
                Assert.Equal(taskOid, content.ColibriTaskOid);
                Assert.Equal("job-1", content.Id);
                Assert.NotEqual(Guid.Empty, content.NodeId);
                // GetAnswers unpacks the answers carried in the content; one standard in the job
                // means exactly one answer.
                var answer = Assert.Single(queueService.GetAnswers(content));
                Assert.Equal("Red 17", answer.Name);
                Assert.Equal(taskOid, answer.ColibriTaskOid);
                Assert.Equal(RecipeCalcStatus.NoRecipeFound, answer.RecipeCalcStatus);
            }
            finally
            {
                // Cancelling comes first so the node's tasks can finish before the locator and
                // NetMQ state are cleared.
                cts.Cancel();
                // ContinueWith turns a faulted or cancelled node task into a completed one, so the
                // bounded 10 s wait cannot throw here.
                Task.WhenAll(nodeTasks).ContinueWith(_ => { }).Wait(TimeSpan.FromSeconds(10));
                ColibriDependencyInjection.ClearServiceLocator();
                NetMqQueueHelper.CleanUp(false);
            }
        }

        [Fact]
        public void ANetMqSendThatNoOneTakesIsReportedAsFailed()
        {
            var log = new SingletonLogger();
            var serialization = new NewtonsoftJsonSerialization();
            var queueHelper = new NetMqQueueHelper(log, serialization, new SystemDateTimeAdapter());
            var queueService = new NetMqQueueService(serialization, log, queueHelper);
            // A fresh name per run keeps any other reader off this queue.
            var queueName = "unread_queue_" + Guid.NewGuid();
            Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist(queueName));
            Assert.True(queueHelper.TryGetQueueClientFromName(out var client, queueName));
            var job = new RecipeCalcRequest { Name = "job", Id = "job-1", Issuer = "tester", ColibriTaskOid = Guid.NewGuid(), UserGroup = "Default", ProductTemplate = new ProductTemplate() };
            var message = queueService.GetMessage(queueService.GetMessageContent(job, job.Name, job.Id, job.Issuer, "machine", "1", job.ColibriTaskOid, Guid.Empty, Guid.Empty, DateTime.MinValue));

            // Nobody reads the queue: once its buffers are full, a send runs through all its attempts.
            var watch = new System.Diagnostics.Stopwatch();
            bool sent;
            var sends = 0;
            // Every send is timed. The loop stops at the first send that takes a second or more,
            // or after 100000 sends, and sent holds the result of that last send.
            do
            {
                watch.Restart();
                // While the queue's buffers have room a send returns quickly. Once they are full,
                // a send runs through its attempts, takes at least a second and reports false.
                sent = client.TrySend(message, CancellationToken.None);
            }
            while (watch.Elapsed < TimeSpan.FromSeconds(1) && ++sends < 100000);

            Assert.False(sent);
        }

        [Fact]
        public void RemovingATasksMessagesFromTheInMemoryQueueKeepsAnotherTasksMessageAheadOfThem()
        {
            var log = new SingletonLogger();
            // This is the in-memory queue helper, so no NetMQ socket is involved.
            var queueHelper = new ColibriQueueHelper(log);
            var queueService = new ColibriQueueService(queueHelper);
            var queueName = "request_queue_" + Guid.NewGuid();
            Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist(queueName));
            Assert.True(queueHelper.TryGetQueueClientFromName(out var client, queueName));
            var otherTask = Guid.NewGuid();
            var cancelledTask = Guid.NewGuid();
            // The other task's message goes in first, ahead of two messages of the task to be
            // removed.
            foreach (var taskOid in new[] { otherTask, cancelledTask, cancelledTask })
            {
                var content = queueService.GetMessageContent(new RecipeCalcRequest(), "job", "job-1", "tester", "machine", "1", taskOid, Guid.Empty, Guid.Empty, DateTime.MinValue);
                Assert.True(client.TrySend(queueService.GetMessage(content), CancellationToken.None));
            }

            // Awaiting this does not mean the messages are gone, hence the polling below.
            new ColibriQueueOfficer(log).DeleteMessagesOfTaskAsync(client, cancelledTask, TimeSpan.FromMinutes(30), CancellationToken.None).Wait();

            // The removal runs in the background: wait until one message is left.
            var until = DateTime.UtcNow.AddSeconds(10);
            // The loop polls every 10 ms for up to 10 s until the count drops from three to one.
            while (queueHelper.GetNumMessages(client) != 1 && DateTime.UtcNow < until)
                Thread.Sleep(10);
            // A zero timeout takes what is queued without waiting; the final count of 0 confirms
            // nothing else was left.
            var left = client.TryReceiveAsync(TimeSpan.Zero, CancellationToken.None).Result;
            Assert.True(left.Item1);
            Assert.Equal(otherTask, left.Item2.Content.ColibriTaskOid);
            Assert.Equal(0, queueHelper.GetNumMessages(client));
        }

        // The PrismaPro settings block is comma separated: a decimal comma in the ratio would split its field.
        [Fact]
        public async Task PrismaProSettingsKeepADecimalPointInTheRatioUnderACommaCulture()
        {
            // The thread's culture is saved and restored in finally, so later code on this thread
            // keeps its culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using var stream = new System.IO.MemoryStream();
                // leaveOpen keeps the MemoryStream readable after the writer is disposed, and that
                // dispose flushes the written text into it.
                using (var writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII, 1024, true))
                    await Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401.Hash7SettingsWriter.WriteAsync(writer,
                        Selratia.Domain.Interfaces.Services.ColorHubExporters.UnitSpecificationName.ML,
                        Selratia.Domain.Interfaces.Services.ColorHubExporters.UnitSpecificationType.LT, 0.5);
                var written = System.Text.Encoding.ASCII.GetString(stream.ToArray());
                // Under de-DE, a culture-formatted 0.5 would read "0,5" and add a field to the
                // comma-separated line.
                Assert.Contains("Ratio:,0.5" + Environment.NewLine, written);
                Assert.DoesNotContain("0,5", written);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AQualityReportWithADeltaEToleranceRoundTripsThroughXml()
        {
            var report = new QualityReport();
            // ToleranceSpecified must be true for XmlSerializer to write the Tolerance value at
            // all.
            report.Conditions.Tolerances.Add(new QualityReportConditionsTolerance
            {
                Id = "t1",
                Item = new QualityReportConditionsToleranceDeltaE { Type = "dE76", Tolerance = 2m, ToleranceSpecified = true },
            });
            var serializer = new XmlSerializer(typeof(QualityReport));
            var writer = new StringWriter();

            serializer.Serialize(writer, report);
            var back = (QualityReport)serializer.Deserialize(new StringReader(writer.ToString()));

            // The element name shows which choice type was written, and the deserialized Item must
            // come back as the DeltaE type with 2.
            Assert.Contains("<DeltaE>", writer.ToString());
            Assert.Equal(2m, Assert.IsType<QualityReportConditionsToleranceDeltaE>(back.Conditions.Tolerances.Single().Item).Tolerance);
        }

        [Fact]
        public void PhotoshopResourceBlocksAfterANamedBlockAreRead()
        {
            // An alpha channel names block with the one-letter Pascal name "A", then a Unicode alpha names block.
            byte[] section =
            {
                (byte)'8', (byte)'B', (byte)'I', (byte)'M', 0x03, 0xEE, 0x01, (byte)'A', 0, 0, 0, 4, 3, (byte)'R', (byte)'e', (byte)'d',
                (byte)'8', (byte)'B', (byte)'I', (byte)'M', 0x04, 0x15, 0x00, 0x00, 0, 0, 0, 12, 0, 0, 0, 4, 0, (byte)'R', 0, (byte)'e', 0, (byte)'d', 0, 0,
            };
            var written = new MemoryStream();
            // A 1×1 8-bit grayscale image is the smallest one that gives a complete directory
            // carrying the Photoshop tag.
            using (Tiff tiff = Tiff.ClientOpen("mem", "w", written, new TiffStream()))
            {
                tiff.SetField(TiffTag.IMAGEWIDTH, 1);
                tiff.SetField(TiffTag.IMAGELENGTH, 1);
                tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                tiff.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                tiff.SetField(TiffTag.ROWSPERSTRIP, 1);
                tiff.SetField(TiffTag.PHOTOSHOP, section.Length, section);
                tiff.WriteScanline(new byte[1], 0);
                // The directory is written and flushed before the bytes are copied out, so the
                // copy holds the tag.
                tiff.WriteDirectory();
                tiff.Flush();
                // The read below uses a fresh stream over the written bytes, positioned at the
                // start.
                written = new MemoryStream(written.ToArray());
            }

            using (Tiff tiff = Tiff.ClientOpen("mem", "r", written, new TiffStream()))
            {
                // The second assert is the point of the test: the block after the named one must
                // also be parsed.
                var blocks = AdobeImageResourceSection.Read(tiff.GetField(TiffTag.PHOTOSHOP));

                Assert.Equal(new[] { "Red" }, blocks.OfType<AlphaChannels1006>().Single().AlphaChannels);
                Assert.Equal(new[] { "Red" }, blocks.OfType<UnicodeAlphaChannels1045>().Single().AlphaChannels);
            }
        }

        [Fact]
        public async Task AnObservedOutOfMemoryIsReportedAsAnErrorToHealNotThrown()
        {
            // Records the exception in shared health state before the check reads it.
            ObriLin.Core.Health.HealthStatusReport.ReportException(new OutOfMemoryException());
            // Only the logger is supplied; the check runs with null for every other dependency.
            var service = new HealthServiceColibriMain(null!, null!, new SingletonLogger(), null!, null!, null!);

            var status = await service.CheckAsync("MemoryLeakException", new HealthCheckParameters { RequestUrl = "test" });

            // Exact equality means both flags are set and no other flag is.
            Assert.Equal(MetricStatus.Error | MetricStatus.AutoHealingSuggested, status!.MetricStatus);
        }
    }
}
