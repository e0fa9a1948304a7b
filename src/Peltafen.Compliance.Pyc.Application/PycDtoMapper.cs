using AutoMapper;
using Peltafen.Compliance.Pyc.Application.Shared.Dto;
using Peltafen.Compliance.Pyc.Core;

namespace Peltafen.Compliance.Pyc.Application
{
    internal static class PycDtoMapper
    {
        public static void CreateMappings(IMapperConfigurationExpression configuration)
        {
            var pycGroup1 = configuration.CreateMap<PycGroup, PycGroupDto>();
            pycGroup1.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycGroup1.ReverseMap();

            var pycGroup2 = configuration.CreateMap<PycGroup, PycGroupForReadDto>();
            pycGroup2.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycGroup2.ReverseMap();

            var pycChapter1 = configuration.CreateMap<PycChapter, PycChapterDto>();
            pycChapter1.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycChapter1.ForMember(dto => dto.DocumentDefinitionId, options => options.MapFrom(x => x.DocumentDefinitionId));
            pycChapter1.ForMember(dto => dto.PycGroupId, options => options.MapFrom(x => x.PycGroupId));
            pycChapter1.ReverseMap();

            var pycChapter2 = configuration.CreateMap<PycChapter, PycChapterCachedDto>();
            pycChapter2.ForMember(dto => dto.PycGroupId, options => options.MapFrom(x => x.PycGroupId));
            pycChapter2.ReverseMap();

            var pycUserChapter = configuration.CreateMap<PycUserChapter, PycUserChapterDto>();
            pycUserChapter.ForMember(dto => dto.Id, options => options.MapFrom(x => x.Id));
            pycUserChapter.ForMember(dto => dto.DocumentDefinitionId, options => options.MapFrom(x => x.DocumentDefinitionId));
            pycUserChapter.ForMember(dto => dto.PycChapterId, options => options.MapFrom(x => x.PycChapterId));
            pycUserChapter.ForMember(dto => dto.PycGroupId, options => options.MapFrom(x => x.PycGroupId));
            pycUserChapter.ReverseMap();
        }
    }
}
