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
using Selratia.Services.Serialization;
using Selratia.Services.Time;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The calculation server and node of 086 over NetMQ: the server's message creator queues a
    /// job on the request queue, a started calculation node takes it, calculates it and puts its
    /// answer on the answer queue, where the server side reads it back.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ServicesLegacyTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>The node reads its queue names from the configuration (none set: the defaults).</summary>
        public class NodeConfigurationBindings : ColibriDiBindings
        {
            public override void Register(IContainer container)
            {
                container.Register<IConfigurationManager, LocalConfigurationManager>(LifeStyle.Singleton);
            }
        }

        /// <summary>The node's calculation: one answer per standard of the job, named after the standard.</summary>
        private sealed class OneAnswerPerStandard : IRecipeCalculator
        {
            public System.Collections.Generic.IList<RecipeCalcAnswer> CalculateRecipes(RecipeCalcRequest request, bool goParallelOverStandards, CancellationToken ct) =>
                request.Standards.Select(s => new RecipeCalcAnswer
                {
                    Name = s.Name, Id = request.Id, Issuer = request.Issuer, ColibriTaskOid = request.ColibriTaskOid,
                    UserGroup = request.UserGroup, RecipeCalcStatus = RecipeCalcStatus.NoRecipeFound,
                }).ToList();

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
            ColibriDependencyInjection.Build(log).UseSimpleInjector().Bind<NodeConfigurationBindings>().Complete();

            // The server creates both queues under their default names, as CalculationServer does.
            Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist("default_request_queue_name"));
            Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist("default_answer_queue_name"));
            Assert.True(queueHelper.TryGetQueueClientFromName(out var requestClient, "default_request_queue_name"));
            Assert.True(queueHelper.TryGetQueueClientFromName(out var answerClient, "default_answer_queue_name"));

            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
            var node = new CalculationNode(log, queueHelper, new ColibriCalcNodeSettingsProvider(), new VersionHelper(),
                new NetMqQueueWorker(log, new OneAnswerPerStandard(), queueService, new ColibriCalcNodeSettingsProvider()));
            var nodeTasks = node.StartUp(cts.Token);
            try
            {
                // One job with one standard, sent by the server's message creator.
                var taskOid = Guid.NewGuid();
                var job = new RecipeCalcRequest { Name = "job", Id = "job-1", Issuer = "tester", ColibriTaskOid = taskOid, UserGroup = "Default", ProductTemplate = new ProductTemplate() };
                job.Standards.Add(new Standard { Name = "Red 17" });
                new RecipeMessageCreator(queueService, new ColibriCalcServerSettingsProvider(), log)
                    .FillContentIntoMessageCollectionAsync(requestClient, job, cts.Token).Wait(cts.Token);

                // The server side waits for the node's answer, each receive up to one second.
                Tuple<bool, IMessage> received;
                do
                {
                    received = answerClient.TryReceiveAsync(TimeSpan.FromSeconds(1), cts.Token).Result;
                }
                while (!received.Item1 && !cts.IsCancellationRequested);
                Assert.True(received.Item1, "no answer within 60 s");

                var content = received.Item2.Content;
                Assert.Equal(taskOid, content.ColibriTaskOid);
                Assert.Equal("job-1", content.Id);
                Assert.NotEqual(Guid.Empty, content.NodeId);
                var answer = Assert.Single(queueService.GetAnswers(content));
                Assert.Equal("Red 17", answer.Name);
                Assert.Equal(taskOid, answer.ColibriTaskOid);
                Assert.Equal(RecipeCalcStatus.NoRecipeFound, answer.RecipeCalcStatus);
            }
            finally
            {
                cts.Cancel();
                Task.WhenAll(nodeTasks).ContinueWith(_ => { }).Wait(TimeSpan.FromSeconds(10));
                ColibriDependencyInjection.ClearServiceLocator();
                NetMqQueueHelper.CleanUp(false);
            }
        }

        // The PrismaPro settings block is comma separated: a decimal comma in the ratio would split its field.
        [Fact]
        public async Task PrismaProSettingsKeepADecimalPointInTheRatioUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using var stream = new System.IO.MemoryStream();
                using (var writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII, 1024, true))
                    await Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401.Hash7SettingsWriter.WriteAsync(writer,
                        Selratia.Domain.Interfaces.Services.ColorHubExporters.UnitSpecificationName.ML,
                        Selratia.Domain.Interfaces.Services.ColorHubExporters.UnitSpecificationType.LT, 0.5);
                var written = System.Text.Encoding.ASCII.GetString(stream.ToArray());
                Assert.Contains("Ratio:,0.5" + Environment.NewLine, written);
                Assert.DoesNotContain("0,5", written);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
