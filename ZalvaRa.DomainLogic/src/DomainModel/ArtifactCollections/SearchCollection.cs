/*
 * A collection whose contents come from running a search rather than from an owner lookup. Its
 * table, key and finder are taken from the owning search artifact, and its artifact type is the
 * one the search produces. Loading packs the search query, gateway, finder and this collection
 * into SearchArgs and hands them to the core's SearchCommand, either queued or run at once.
 */
using System;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.CoreObjects.Commands;

namespace ZalvaRa.DomainLogic.DomainModel.ArtifactCollections
{
    class SearchCollection : ArtifactCollection
    {
        public override string IDField
        {
            get { return Owner.IDField; }
        }
        public override string TableName
        {
            get { return Owner.TableName; }
        }
        public override Artifact.GetReaderDeleg FindDelegate
        {
            get { return Owner.FindDeleg; }
        }
        public override Type ContainerArtifactType
        {
            // The cast holds because the only constructor accepts a SearchArtifact.
            get { return ((SearchArtifact)Owner).ArtifactsType; }
        }

        public SearchCollection(SearchArtifact Owner) : base(Owner) { }

        protected override void LoadArtifacts()
        {
            SearchArgs args = new SearchArgs();
            args.art = Owner;
            args.collection = this;
            args.ssbuilder = ((SearchArtifact)Owner).SearchQuery;
            args.gateway = ((SearchArtifact)Owner).GatewayDelegate;
            args.finder = ((SearchArtifact)Owner).FindDelegate;
            args.finderID = ((SearchArtifact)Owner).FinderID;
            args.artifactType = ((SearchArtifact)Owner).ArtifactsType;
            // The command is pushed rather than executed. The collection is passed in args, so the
            // command can reach it later when it runs.
            BalanceCore.Instance.PushCommand(SearchCommand.name, args);
        }
        protected override void LoadArtifactsSync()
        {
            SearchArgs args = new SearchArgs();
            args.art = Owner;
            args.collection = this;
            args.ssbuilder = ((SearchArtifact)Owner).SearchQuery;
            args.gateway = ((SearchArtifact)Owner).GatewayDelegate;
            args.finder = ((SearchArtifact)Owner).FindDelegate;
            args.finderID = ((SearchArtifact)Owner).FinderID;
            args.artifactType = ((SearchArtifact)Owner).ArtifactsType;
            // The synchronous variant builds the same arguments but runs the command directly
            // through ExecuteCommand with -1 as its last argument.
            BalanceCore.Instance.ExecuteCommand(SearchCommand.name, args, -1);
        }

        public override string ToString()
        {
            return string.Format("ArtifactCollection.SearchCollection : Owner={0}", Owner.ToString());
        }
    }
}
