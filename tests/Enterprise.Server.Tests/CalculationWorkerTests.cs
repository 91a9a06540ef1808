using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Legacy.CalcNetMq;
using Selratia.Startup.CalculationWorker;
using SimpleInjector.Lifestyles;
using Xunit;

// The calculation node reads its settings through the static ServiceLocator, which every container
// built in this assembly replaces: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enterprise.Server.Tests;

/// <summary>
/// The calculation worker with the container its program builds: its NetMQ queues are
/// in-process (inproc://), so the server that hands it jobs lives in the same process. The worker's
/// login (licence in the Windows registry, then SQL Server) and the server's database reading and
/// saving are left out; the job goes over the server's request queue and the answer comes back on
/// its answer queue.
/// </summary>
public class CalculationWorkerTests
{
    [Fact]
    public void CalculationWorkerTakesOneJobFromAnInProcessCalculationServer()
    {
        // The command line the desktop's SubProcessCalculationServerNodeRunner passes.
        var container = SimpleInjectorContainerFactory.Create(new[] { "--platform", "local", "--lifetimeid", Guid.NewGuid().ToString(),
            "--username", "worker", "--password", "secret" });
        var factory = container.ObjectFactory;
        // The worker's one scope, as CalculationWorkerMain opens it.
        using var scope = AsyncScopedLifestyle.BeginScope(container.Container);
        var queueHelper = factory.Create<IQueueHelper>();
        var queueService = factory.Create<IQueueService>();
        Assert.IsType<NetMqQueueHelper>(queueHelper);

        // The server's two queues under their default names, as CalculationServer.StartUp creates them.
        Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist("default_request_queue_name"));
        Assert.True(queueHelper.TryCreateQueueFromNameIfNotExist("default_answer_queue_name"));
        Assert.True(queueHelper.TryGetQueueClientFromName(out var requestClient, "default_request_queue_name"));
        Assert.True(queueHelper.TryGetQueueClientFromName(out var answerClient, "default_answer_queue_name"));

        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        var nodeTasks = factory.Create<ICalculationNode>().StartUp(cts.Token);
        try
        {
            // One job of one standard, handed over by the server's message creator; its template has
            // no calculation group, so the matching calculator answers without a recipe.
            var taskOid = Guid.NewGuid();
            var job = new RecipeCalcRequest { Name = "job", Id = "job-1", Issuer = "worker", ColibriTaskOid = taskOid, UserGroup = "Default", ProductTemplate = new ProductTemplate() };
            job.Standards.Add(new Standard { Name = "Red 17" });
            factory.Create<IMessageCreator<RecipeCalcRequest>>().FillContentIntoMessageCollectionAsync(requestClient, job, cts.Token).Wait(cts.Token);

            // Read back as the server's RecipeMessageSaver reads it.
            Tuple<bool, IMessage> received;
            do
                received = answerClient.TryReceiveAsync(TimeSpan.FromSeconds(1), cts.Token).Result;
            while (!received.Item1 && !cts.IsCancellationRequested);
            Assert.True(received.Item1, "no answer within 60 s");

            Assert.Equal(taskOid, received.Item2.Content.ColibriTaskOid);
            var answer = Assert.Single(queueService.GetAnswers(received.Item2.Content));
            Assert.Equal(taskOid, answer.ColibriTaskOid);
            Assert.Equal("Answer_of_request_with_1_standards", answer.Name);
            Assert.Equal(RecipeCalcStatus.NoRecipeFound, answer.RecipeCalcStatus);
        }
        finally
        {
            cts.Cancel();
            Task.WhenAll(nodeTasks).ContinueWith(_ => { }).Wait(TimeSpan.FromSeconds(10));
        }
    }
}
